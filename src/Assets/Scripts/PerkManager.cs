/*
 * Works out a warrior's combat bonuses from its own perks and its opponent's perks.
 * InitializeBonuses has to run first: it stores the warrior and both perk lists, sets the baseline
 * and folds in each effect whose condition holds for the whole duel, such as clan or faith
 * matchups. Each Update then copies the baseline into a new Bonuses and adds the effects whose
 * conditions hold right now, such as the current animation, momentum or elapsed duel time.
 * GetBonuses returns that result. Overturn, overturn protection and recovery come only from start
 * conditions and are read through their own getters.
 */
using UnityEngine;

public class PerkManager : MonoBehaviour {
	
	Bonuses baseline;
	Bonuses bonuses;

	HitResolver			resolver;
	WarriorController	warrior;

	Perk[] perks;
	Perk[] enemyPerks;
	PersistentData persistentData;

	private float overturn = 0.0f;
	private float vs_overturn = 0.0f;
	private float recoveryTime = 0.0f;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		// Because a new object is built every frame, situational effects never pile up; a Bonuses
		// obtained earlier from GetBonuses keeps its older values.
		bonuses = new Bonuses();
		bonuses.dominance = baseline.dominance;
		bonuses.damage =	baseline.damage;
		bonuses.defense =	baseline.defense;
		bonuses.speed =		baseline.speed;
		bonuses.glory =		baseline.glory;
		bonuses.balance =	baseline.balance;
		
		// Each perk holds parallel arrays, so effect i uses conditions[i], effectTypes[i] and
		// effectStrengths[i].
		if(perks != null) {
			foreach(Perk perk in perks) {
				for(int i = 0; i < perk.effectTypes.Length; i++) {
					if(IsActive(perk, i)) {
						setEffect(perk, i);
					}
				}
			}
		}
	}

	public Bonuses GetBonuses()
	{
		return bonuses;
	}

	public void InitializeBonuses(WarriorController warrior, WarriorController enemy)
	{
		this.warrior = warrior;
		
		perks = warrior.GetPerks();
		enemyPerks = enemy.GetPerks();
		
		baseline = new Bonuses();
		
		baseline.dominance = 1.0f;
		baseline.damage = 5.0f;
		baseline.defense = 1.0f;
		baseline.speed = 1.0f;
		baseline.glory = 0.0f;
		baseline.balance = 1.0f;
		
		foreach(Perk perk in perks) {
			for(int i = 0; i < perk.effectTypes.Length; i++) {
				if(IsActiveAtStart(perk, i)) {
					setEffectAtStart(perk, i);
				}
			}
		}
	}
	
	public bool IsActive(Perk perk, int effectIndex)
	{
		Perk.ConditionType condition = perk.conditions[effectIndex];
		
		if(condition == Perk.ConditionType.charge && warrior.animation.IsPlaying("charge")) {
			return true;
		} 
		else if(condition == Perk.ConditionType.slash && warrior.animation.IsPlaying("slash")) {
			return true;
		} 
		else if(condition == Perk.ConditionType.thrust && warrior.animation.IsPlaying("thrust")) {
			return true;
		} 
		else if(condition == Perk.ConditionType.bash && warrior.animation.IsPlaying("bash")) {
			return true;
		} 
		else if(condition == Perk.ConditionType.winning) {
			// Momentum above 5 favours player one and below -5 favours player two. At momentum 7
			// player one is winning and player two is losing. At exactly 5 or -5, none of winning,
			// losing or neutral holds.
			if(gameObject.GetComponent<WarriorController>().playerNum == 1 
				&& HitResolver.GetMomentum() > 5.0f) {
				return true;
			} else if(gameObject.GetComponent<WarriorController>().playerNum == 2 
				&& HitResolver.GetMomentum() < -5.0f) {
				return true;
			}
		} 
		else if(condition == Perk.ConditionType.losing) {
			if(gameObject.GetComponent<WarriorController>().playerNum == 1 
				&& HitResolver.GetMomentum() < -5.0f) {
				return true;
			} else if(gameObject.GetComponent<WarriorController>().playerNum == 2 
				&& HitResolver.GetMomentum() > 5.0f) {
				return true;
			}
		} 
		else if(condition == Perk.ConditionType.neutral) {
			if(HitResolver.GetMomentum() > -5.0f 
				&& HitResolver.GetMomentum() < 5.0f) {
				return true;
			}
		} else if(condition == Perk.ConditionType.broken) {
			if(warrior.IsBroken()) {
				return true;
			}
		} else if(condition == Perk.ConditionType.early) {
			// The early condition holds while GetDuelTime is 15 or less.
			if(DuelManager.GetDuelTime() <= 15.0f) {
				return true;
			}
		}		
		return false;
	}
	
	void setEffect(Perk perk, int effectIndex) {
		// Only five effect types are applied per frame, so glory, overturn, overturn protection
		// and recovery effects with a situational condition have no effect here.
		switch(perk.effectTypes[effectIndex]) {
			case Perk.EffectType.Dominance:
				bonuses.dominance += perk.effectStrengths[effectIndex];
				break;
			case Perk.EffectType.Damage:
				bonuses.damage += perk.effectStrengths[effectIndex];
				break;
			case Perk.EffectType.Defense:
				bonuses.defense += perk.effectStrengths[effectIndex];
				break;
			case Perk.EffectType.Speed:
				bonuses.speed += perk.effectStrengths[effectIndex];
				break;
			case Perk.EffectType.Balance:
				bonuses.balance += perk.effectStrengths[effectIndex];
				break;
		}
	}

	public bool IsActiveAtStart(Perk perk, int effectIndex)
	{
		// The clan conditions compare the first perk on each side, and the faith conditions look
		// at the enemy's third perk after checking its length. The clan checks index both lists
		// directly, so each side needs at least one perk.
		if(perk.conditions[effectIndex] == Perk.ConditionType.always) {
			return true;
		} 
		else if(perk.conditions[effectIndex] == Perk.ConditionType.clan_other 
			  && perks[0].perkId != enemyPerks[0].perkId 
			  && enemyPerks[0].perkId != 4) {
			return true;
		} 
		else if(perk.conditions[effectIndex] == Perk.ConditionType.clan_same 
			  && perks[0].perkId == enemyPerks[0].perkId) {
			return true;
		} 
		else if(perk.conditions[effectIndex] == Perk.ConditionType.vs_christian 
        	  && enemyPerks.Length > 2 
          	  && enemyPerks[2].perkId == 56) {
			return true;
		} 
		else if(perk.conditions[effectIndex] == Perk.ConditionType.vs_pagan 
			  && enemyPerks.Length > 2 
			  && enemyPerks[2].perkId == 57) {
			return true;
		}
		return false;
	}
	
	void setEffectAtStart(Perk perk, int effectIndex) {
		switch(perk.effectTypes[effectIndex]) {
			case Perk.EffectType.Dominance:
				baseline.dominance += perk.effectStrengths[effectIndex];
				break;
			case Perk.EffectType.Damage:
				baseline.damage += perk.effectStrengths[effectIndex];
				break;
			case Perk.EffectType.Defense:
				baseline.defense += perk.effectStrengths[effectIndex];
				break;
			case Perk.EffectType.Speed:
				baseline.speed += perk.effectStrengths[effectIndex];
				break;
			case Perk.EffectType.Glory:
				// A glory strength of zero or less stands for a random bonus and adds
				// PersistentData.randomGloryBonus instead.
				if(perk.effectStrengths[effectIndex] > 0) {
					baseline.glory += perk.effectStrengths[effectIndex];
				} else {
					baseline.glory += PersistentData.randomGloryBonus;
				}
				break;
			case Perk.EffectType.Balance:
				baseline.balance += perk.effectStrengths[effectIndex];
				break;
			case Perk.EffectType.Overturn_protection:
				vs_overturn += perk.effectStrengths[effectIndex];
				break;
			case Perk.EffectType.Overturn:
				overturn += perk.effectStrengths[effectIndex];
				break;
			case Perk.EffectType.Recovery:
				// The shortest recovery time wins, and 0 means not yet set. Strengths of 3 then 2
				// leave 2, and 2 then 3 also leave 2.
				if(recoveryTime == 0.0f || perk.effectStrengths[effectIndex] < recoveryTime) {
					recoveryTime = perk.effectStrengths[effectIndex];
				}
				break;
		}
	}

	public float GetVsOverturn()
	{
		return this.vs_overturn;
	}

	public float GetOverturnBonus()
	{
		return this.overturn;
	}

	public float GetRecoveryTime()
	{
		return this.recoveryTime;
	}
}
