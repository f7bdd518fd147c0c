/*
 * Drives one duelist on a circular arena. Each frame it scales animation speeds by the perk speed
 * bonus, starts a queued action when the warrior is idle or moving and the duel is playing, turns
 * the playing clip into movement along the circle, and faces the opponent. Input and AI code queue
 * actions through SetAction, while SetReaction, TakeHit, ReceiveBash, SetBroken and Die force
 * reactions from outside. SetWarriorData and Init must run before Update, because Update reads the
 * PerkManager that Init fetches. Attacks, damage taken, breaks and finishing moves are tallied in
 * DuelManager's per-player match statistics.
 */
using UnityEngine;
using System;
using System.Collections;

public class WarriorController : MonoBehaviour {
	public enum Action {idle, thrust, charge, slash, bash, block, retreat, recoil, death, forward, backward};
	public enum CharacterState {idle, attack, move, recoil, death};
	
	/// <summary>
	/// Radius of the circle both warriors walk on; Update also divides distance by it to get an
	/// angle step.
	/// </summary>
	public float arenaSize = 26;
	public float walkSpeed = 1f;
	/// <summary>
	/// Expected to be 1 or 2: player 2 mirrors movement and momentum, and any value other than 1 is
	/// booked in player 2's statistics.
	/// </summary>
	public int playerNum = 1;
	public Transform hitter;
	public Transform targetPoint;
	public Transform collisionPoint;
	public Transform shieldBoss;

	/// <summary>
	/// Position on the arena circle in radians; Update turns it into x and z around arenaCenter,
	/// and the opponent reads it to detect crossing.
	/// </summary>
	public double arenaAngle;
	public Transform arenaCenter;
	public GameObject otherCharacter;
	public MeshRenderer overturnText;
	public MeshRenderer overturnTextBackground;
	public GameObject shield;
	public Texture shieldPagan;
	public Texture shieldBumpPagan;
	public Texture shieldChristian;
	public Texture shieldBumpChristian;

	private bool isBroken = false;
	private bool isAlive = true;
	/// <summary>
	/// Set by SetAction and started by Update once the warrior is free; reset to idle whenever any
	/// action runs.
	/// </summary>
	private Action nextAction = Action.idle;
	private float moveSpeed = 0f;
	
	
	private CharacterState currentState = CharacterState.idle;
	private WarriorData warriorData;
	private PerkManager perkManager;
	/// <summary>
	/// Time.time when the current broken spell was first seen; 0 means no spell is being timed.
	/// </summary>
	private float brokenTimer = 0;
	private DuelManager duelManager;
	/// <summary>
	/// Seconds spent in the attack state so far; set back to 0 in any other state.
	/// </summary>
	private float attackTime = 0;

	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
		duelManager = (DuelManager)FindObjectOfType (typeof(DuelManager));
		overturnText.enabled = false;
		overturnTextBackground.enabled = false;
	}
	
	/// <summary>
	/// Requires SetWarriorData to have run and otherCharacter to be set. Fetches the PerkManager,
	/// lets it compute bonuses against the opponent, applies animation speeds, picks shield
	/// textures and prints the perk names. The Christian textures are used only when there are at
	/// least three perks and the third has perkId 56; the length check keeps perks[2] in range.
	/// </summary>
	public void Init() {
		perkManager = GetComponent<PerkManager> ();
		perkManager.InitializeBonuses (this, otherCharacter.GetComponent<WarriorController>());

		setAnimationSpeed ();

		if (warriorData.perks.Length >= 3 && warriorData.perks[2].perkId == 56) {
			shield.renderer.material.mainTexture  = shieldChristian;
			shield.renderer.material.SetTexture ("_BumpMap", shieldBumpChristian);
		}
		else {
			shield.renderer.material.mainTexture  = shieldPagan;
			shield.renderer.material.SetTexture ("_BumpMap", shieldBumpPagan);
		}
		string perkList = "Player "+playerNum+" ("+warriorData.name+"): ";
		for (int i = 0; i < warriorData.perks.Length; i++) {
			perkList += warriorData.perks[i].name + "; ";
		}
		print (perkList);
	}
	
	/// <summary>
	/// Each clip's rate is a base rate times the speed bonus, e.g. with speed 1.2 thrust plays at
	/// 1.5 × 1.2 = 1.8; death keeps a fixed 1.2.
	/// </summary>
	private void setAnimationSpeed() {
		animation ["thrust"].speed = 1.5f * perkManager.GetBonuses ().speed;
		animation ["forward"].speed = 2.85f * perkManager.GetBonuses ().speed;
		animation ["backward"].speed = 1.782f * perkManager.GetBonuses ().speed;
		animation ["forward_broken"].speed = 2.95f * perkManager.GetBonuses ().speed;
		animation ["backward_broken"].speed = 2.05f * perkManager.GetBonuses ().speed;
		animation ["block"].speed = 2f * perkManager.GetBonuses ().speed;
		animation ["retreat"].speed = 2.2f * perkManager.GetBonuses ().speed;
		animation ["recoil"].speed = 1.6f * perkManager.GetBonuses ().speed;
		animation ["slash"].speed = 2.5f * perkManager.GetBonuses ().speed;
		animation ["charge"].speed = 1.5f * perkManager.GetBonuses ().speed;
		animation ["bash"].speed = 1.6f * perkManager.GetBonuses ().speed;
		animation ["death"].speed = 1.2f;
	}

	// Update is called once per frame
	void Update () {
		// Repeated every frame so a speed bonus that changes mid-duel takes effect at once.
		setAnimationSpeed ();

		// When the last clip has ended, fall back to the idle or broken loop and free the warrior
		// for the next queued action; dead warriors are left alone.
		if (!animation.isPlaying && isAlive) {
			if (isBroken) {
				animation.Play("broken");
			}
			else {
				animation.Play ("idle");
			}
			currentState = CharacterState.idle;
		}
		
		if (currentState == CharacterState.attack) {
			attackTime += Time.deltaTime;
		}
		else {
			attackTime = 0;
		}
		// Distance between the two collision points; it drives retreat slowing and the push-apart
		// below.
		float charDist = Vector3.Distance (collisionPoint.position, otherCharacter.GetComponent<WarriorController>().collisionPoint.position);

		// Queued actions start only from idle or move, so attacks and reactions are not cut short
		// by input, and only while the duel is in the playing state.
		if (currentState == CharacterState.idle || currentState == CharacterState.move) {

			if (duelManager.GetGameState() == GameState.playing) {

				if (nextAction != Action.idle) {
					DoAction(nextAction);
				}
			}
		}

		// Picks a signed speed from the first playing clip in this order; before the player 2 flip
		// below, positive raises the angle and negative lowers it.
		if (animation.IsPlaying ("forward")) {
			moveSpeed = walkSpeed * 1.5f;
		}
		else if (animation.IsPlaying ("backward")) {
			moveSpeed = -walkSpeed * 0.8775f * perkManager.GetBonuses().speed;

			// Momentum is negated for player 2 so the same -0.5 threshold applies from either
			// side.
			float momentum = HitResolver.GetMomentum();
			if (playerNum == 2) {
				momentum *= -1;
			}
			if (momentum < -0.5f) {
				// Below that threshold, retreat slows as the gap grows: with charDist 3 and a
				// maxDistance of 6, factor is 0.5 and speed halves; beyond maxDistance the factor
				// turns negative and retreat stops.
				float factor = 1 - (charDist / DuelManager.maxDistance);
			
				if (factor > 0 && factor <= 1) {
					moveSpeed *= factor;
				}
				else if (factor < 0){
					moveSpeed = 0;
				}
			}
		}
		else if (animation.IsPlaying ("forward_broken")) {
			moveSpeed = walkSpeed * 0.75f  * perkManager.GetBonuses().speed;
		}
		else if (animation.IsPlaying ("backward_broken")) {
			moveSpeed = -walkSpeed  * 0.75f  * perkManager.GetBonuses().speed;
		}
		else if (animation.IsPlaying ("slash")) {
			moveSpeed = walkSpeed * 1.5f * perkManager.GetBonuses ().speed;
		}
		else if (animation.IsPlaying ("charge") ) {
			moveSpeed = walkSpeed * 2.2f * perkManager.GetBonuses().speed;
		}
		else if (animation.IsPlaying ("retreat") ) {
			moveSpeed = -walkSpeed * 1.1f * perkManager.GetBonuses().speed;
		}
		else if (animation.IsPlaying ("recoil") ) {
			moveSpeed = -walkSpeed * 2.6f * perkManager.GetBonuses().speed;
		}
		else if (animation.IsPlaying ("bash") ) {
			moveSpeed = walkSpeed * 0.3f * perkManager.GetBonuses().speed;
		}
		else {
			moveSpeed = 0;
		}
		// Player 2 faces the other way, so its speeds are negated: forward lowers its angle while
		// it raises player 1's.
		if (playerNum == 2) {
			moveSpeed *= -1;
		}
		// Arc length over radius gives the angle step; walking forward at walkSpeed 1 (1.5
		// units/s) for 0.02 s on radius 26 adds 0.03 / 26 ≈ 0.00115 rad.
		arenaAngle += moveSpeed * Time.deltaTime / arenaSize;
		
		// Closer than 1.6 units, each warrior is pushed along its own backward direction at 0.15
		// rad/s.
		if (charDist < 1.6f) {
			if (playerNum == 2) {
				arenaAngle += 0.15 * Time.deltaTime;
			}
			else {
				arenaAngle -= 0.15 * Time.deltaTime;
			}
			
			if (animation.IsPlaying("idle") && animation.IsPlaying("broken") ) {
				animation.Play("backward");
			}
		}
		
		// Once the angles have met or crossed, player 1's angle rises and player 2's falls at 0.25
		// rad/s.
		if (playerNum == 1 && otherCharacter.GetComponent<WarriorController>().arenaAngle <= arenaAngle) {
			arenaAngle += 0.25 * Time.deltaTime;
		}
		else if (playerNum == 2 && otherCharacter.GetComponent<WarriorController>().arenaAngle >= arenaAngle) {
			arenaAngle -= 0.25 * Time.deltaTime;
		}
		
		float newX;
		float newY = transform.position.y;
		
		// Angle 0 lies along +z from arenaCenter; height is kept unchanged.
		newX = (float)Math.Sin(arenaAngle) * arenaSize + arenaCenter.position.x;
		
		float newZ = (float)Math.Cos (arenaAngle) * arenaSize + arenaCenter.position.z;
		
		transform.position = new Vector3(newX, newY, newZ);
		transform.LookAt (otherCharacter.transform);
		// Timed recovery runs only when a perk grants a positive recovery time: the first broken
		// frame stamps brokenTimer, and after more than that many seconds the warrior is unbroken
		// and HitResolver is given this player's number.
		if (perkManager.GetRecoveryTime () > 0 && isAlive) {
			if (isBroken) {
				if (brokenTimer == 0) {
					brokenTimer = Time.time;
				}
				else if (Time.time > brokenTimer + perkManager.GetRecoveryTime ()) {
					isBroken = false;
					brokenTimer = 0;
					HitResolver.Recover(playerNum);
				}
			}
			else {
				// Clears the stamp so a later break starts a fresh timer.
				brokenTimer = 0;
			}
		}
	}
	
	/// <summary>
	/// Queues an action for Update to start. A forward or backward request while already walking
	/// that way, normal or broken clip, is dropped and the queue stays as it was; passing idle
	/// clears the queue.
	/// </summary>
	public void SetAction(Action nextAction) {
		if ((nextAction == Action.forward && (animation.IsPlaying ("forward") || animation.IsPlaying ("forward_broken")))||
			(nextAction == Action.backward && (animation.IsPlaying ("backward") || animation.IsPlaying ("backward_broken")))) {
			return;
		}
		
		this.nextAction = nextAction;
	}
	
	/// <summary>
	/// Starts a reaction at once, skipping the queue and the game-state and current-state checks
	/// Update applies.
	/// </summary>
	public void SetReaction(Action reaction) {
		DoAction (reaction);
	}
	
	public WarriorController.CharacterState GetState() {
		return currentState;
	}
		
	/// <summary>
	/// Maps the action to a clip and state, plays it, clears the queue, reports the move to an AI
	/// opponent and counts attacks. Idle, and death on an unbroken warrior, select no clip, so
	/// nothing plays and the state is kept, though the queue is still cleared. While broken,
	/// walking uses the broken clips and death plays with the death state.
	/// </summary>
	private void DoAction (Action action) {
		string animationName = null;
		
		switch (action) {
		case Action.forward: 
			animationName = "forward";
			currentState = CharacterState.move;
			break;
		case Action.backward:
			animationName = "backward";
			currentState = CharacterState.move;
			break;
		case Action.thrust:
			animationName = "thrust";
			currentState = CharacterState.attack;
			break;
		case Action.charge:
			animationName = "charge";
			currentState = CharacterState.attack;
			break;
		case Action.slash:
			animationName = "slash";
			currentState = CharacterState.attack;
			break;
		case Action.bash:
			animationName = "bash";
			currentState = CharacterState.attack;
			break;
		case Action.block:
			animationName = "block";
			currentState = CharacterState.recoil;
			break;
		case Action.retreat:
			animationName = "retreat";
			currentState = CharacterState.recoil;
			break;
		case Action.recoil:
			animationName = "recoil";
			currentState = CharacterState.recoil;
			break;
		}
		if (isBroken) {
			switch (action) {
			case Action.forward:
				animationName = "forward_broken";
				break;
			case Action.backward:
				animationName = "backward_broken";
				break;
			case Action.death:
				animationName = "death";
				currentState = CharacterState.death;
				break;
			}
		}
		
		if (animationName != null) {
			if (isBroken) {
				animation.Play(animationName);
			}
			else {
				animation.Play (animationName);
			}
		}
		
		nextAction = Action.idle;
		// Requires a PlayerWarriorController on the opponent; when that one is AI it is told every
		// action run here, including moves and reactions.
		if (otherCharacter.GetComponent<PlayerWarriorController>().isAI) {
			otherCharacter.GetComponent<PlayerWarriorController>().RegisterMoveForAi(action);
		}
		
		// Chooses the statistics column from momentum: 1 when strictly between -5 and 5; beyond
		// that player 1 gets 0 below -5 and 2 above 5, and player 2 the mirror, matching the flip
		// used in Update. E.g. momentum -7 gives 0 for player 1 and 2 for player 2.
		int attackType = 1;
		if (HitResolver.GetMomentum () > -5 && HitResolver.GetMomentum () < 5) {
			attackType = 1;
		}
		else if (HitResolver.GetMomentum () < 0) {
			if (playerNum == 1) {
				attackType = 0;
			}
			else {
				attackType = 2;
			}
		}
		else if (playerNum == 1) {
			attackType = 2;
		}
		else {
			attackType = 0;
		}
		
		// Only the four attack actions are counted; moves and reactions pass without a tally.
		if (playerNum == 1) {
			if (action == Action.charge) {
				DuelManager.matchStatisticsP1.attacksCharge[attackType] ++;
			}
			if (action == Action.slash) {
				DuelManager.matchStatisticsP1.attacksSlash[attackType] ++;
			}
			if (action == Action.thrust) {
				DuelManager.matchStatisticsP1.attacksThrust[attackType] ++;
			}
			if (action == Action.bash) {
				DuelManager.matchStatisticsP1.attacksBash[attackType] ++;
			}
		}
		else {
			if (action == Action.charge) {
				DuelManager.matchStatisticsP2.attacksCharge[attackType] ++;
			}
			if (action == Action.slash) {
				DuelManager.matchStatisticsP2.attacksSlash[attackType] ++;
			}
			if (action == Action.thrust) {
				DuelManager.matchStatisticsP2.attacksThrust[attackType] ++;
			}
			if (action == Action.bash) {
				DuelManager.matchStatisticsP2.attacksBash[attackType] ++;
			}
		}
	}
	
	/// <summary>
	/// A hit on a broken warrior kills it. Otherwise damage above 2 gives recoil with sound 2,
	/// above 1 up to 2 gives retreat, and 1 or less gives block, both with sound 1; e.g. 1.5 gives
	/// retreat and sound 1. Damage is added to the statistics in either case.
	/// </summary>
	public void TakeHit(float damage) {
		if (isBroken) {
			Die();
		}
		else {
			Action reaction = Action.block;
			if (damage > 2) {
				reaction = Action.recoil;
			}
			else if (damage > 1) {
				reaction = Action.retreat;
			}
			DoAction(reaction);
			int soundNum = 1;
			if (damage > 2) {
				soundNum = 2;
			}
			GetComponent<WarriorAudioController>().SetReactionSound(soundNum);
		}

		if (playerNum == 1) {
			DuelManager.matchStatisticsP1.damageTaken += damage;
		}
		else {
			DuelManager.matchStatisticsP2.damageTaken += damage;
		}
	}

	public void Bleed(float amount) {
		GetComponent<BloodController> ().Bleed (amount);
	}
	
	/// <summary>
	/// Bash knockback: plays recoil directly without changing currentState and drops any queued
	/// action.
	/// </summary>
	public void ReceiveBash() {
		animation.Play("recoil");
		GetComponent<WarriorAudioController>().PlaySound(AudioEvent.pushed);
		nextAction = Action.idle;
	}
	
	/// <summary>
	/// Records the opponent's playing charge, slash or thrust as finishing move 1, 2 or 3, leaving
	/// it unchanged otherwise. Then plays death, uses the wilhelm sound when the name contains that
	/// word in any case, marks the warrior dead so Update stops idling it, resets the UI timer and
	/// bleeds 0.25.
	/// </summary>
	public void Die () {
		MatchStatistics matchStatistics;
		if (playerNum == 1) {
			matchStatistics = DuelManager.matchStatisticsP1;
		}
		else {
			matchStatistics = DuelManager.matchStatisticsP2;
		}

		if (otherCharacter.animation.IsPlaying("charge")) {
			matchStatistics.finishingMove = 1;
		}
		else if (otherCharacter.animation.IsPlaying("slash")) {
			matchStatistics.finishingMove = 2;
		}
		else if (otherCharacter.animation.IsPlaying("thrust")) {
			matchStatistics.finishingMove = 3;
		}

		animation.Play("death");
		currentState = CharacterState.death;
		if (warriorData.name.ToLower().Contains("wilhelm")) {
			GetComponent<WarriorAudioController>().PlaySound(AudioEvent.wilhelm);
		}
		else {
			GetComponent<WarriorAudioController>().PlaySound(AudioEvent.death);
		}
		isAlive = false;
		DuelManager.ResetUITimer();
		Bleed (0.25f);
	}
	
	public float GetAttackTime() {
		return attackTime;
	}
	
	/// <summary>
	/// Counts a break only on a change from not broken to broken, so repeated true calls don't
	/// double count; clearing changes no statistics.
	/// </summary>
	public void SetBroken(bool broken) {

		if (!isBroken && broken) {
			if (playerNum == 1) {
				DuelManager.matchStatisticsP1.broken ++;
			}
			else {
				DuelManager.matchStatisticsP2.broken ++;
			}
		}

		isBroken = broken;
	}
	
	public bool IsBroken() {
		return isBroken;
	}
	
	public bool IsAlive() {
		return isAlive;
	}
	
	public Bonuses GetBonuses() {
		return perkManager.GetBonuses();
	}
	
	public Perk[] GetPerks() {
		return warriorData.perks;
	}
	
	public string GetName() {
		return warriorData.name;
	}
	
	/// <summary>
	/// Shows the overturn text for 1.8 s; overlapping calls each hide it when their own timer ends.
	/// </summary>
	public void ShowOverturnText() {
		StartCoroutine (OverturnTextCoroutine());
	}
	
	private IEnumerator OverturnTextCoroutine() {
		overturnText.enabled = true;
		overturnTextBackground.enabled = true;
		yield return new WaitForSeconds (1.8f);
		overturnText.enabled = false;
		overturnTextBackground.enabled = false;
	}
	
	public int GetCharId() {
		return warriorData.id;
	}
	
	/// <summary>
	/// Must be called before Init, which reads the perks and name.
	/// </summary>
	public void SetWarriorData(WarriorData data) {
		warriorData = data;
	}
	
	public int GetLevel() {
		return warriorData.level;
	}

	/// <summary>
	/// warriorData is a struct, so this raises glory on this controller's copy only; earlier
	/// GetWarriorData results keep the old value.
	/// </summary>
	public void AddGlory(int glory) {
		warriorData.glory += glory;
	}

	/// <summary>
	/// Returns a copy of the struct; changes to it don't reach this controller.
	/// </summary>
	public WarriorData GetWarriorData() {
		return warriorData;
	}
}
