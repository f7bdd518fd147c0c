/*
 * Resolves the fighting between two warriors each frame and keeps one shared momentum value:
 * positive favours player one and pushes player two toward broken, and negative does the reverse.
 * Update first ends the match through DuelManager if either warrior is dead. It then decays
 * momentum, resolves player one's attack and then player two's, and finally clamps momentum and
 * sets the broken flags. isHit combines IsAttackTime (the attacker's hit window), isProtected (the
 * defender's guard window) and IsInRange. HitPlayer turns damage into a momentum shift, a hit
 * severity and camera shake, and it shrinks the momentum cap.
 */
using UnityEngine;

public class HitResolver : MonoBehaviour
{
	
	
	public GameObject playerOne;
	
	public GameObject playerTwo;
	
	public GameObject gameCamera;
	
	
	/// <summary>
	/// Momentum decay per second toward zero, multiplied by the losing side's balance bonus.
	/// </summary>
	public float momentumCooldown = 0.5f;
	/// <summary>
	/// Amount the momentum cap shrinks on each damaging hit.
	/// </summary>
	public float momentumBarReduction = 0.25f;
	

	
	/// <summary>
	/// Static, so other scripts can read the duel's balance through the static getters without
	/// holding a reference.
	/// </summary>
	private static float momentum;
	

	
	/// <summary>
	/// The cap starts at momentumMaxInitial and shrinks with each landed hit down to this floor, so
	/// the bars fill faster as the duel goes on.
	/// </summary>
	private static float momentumMin = 10;
	
	private static float momentumMax = 20;
	private static float momentumMaxInitial = 20;



	private DuelManager duelManager;



	void Awake ()
	{

	}
	
	// Use this for initialization
	void Start ()
	{
		// Static values outlive the scene, so each new duel resets momentum and the cap here.
		momentum = 0;
		momentumMax = momentumMaxInitial;
		duelManager = (DuelManager)FindObjectOfType(typeof( DuelManager ) );
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if ( PersistentData.gameState == GameState.playing )
		{
			// Match end is checked before any hit is resolved in the same frame.
			if ( !playerOne.GetComponent<WarriorController>().IsAlive() || !playerTwo.GetComponent<WarriorController>().IsAlive() ) // end Match
			{
				duelManager.EndGame( playerOne.GetComponent<WarriorController>(), playerTwo.GetComponent<WarriorController>() );
			}
		}
		if ( duelManager.GetGameState() == GameState.playing )
		{
			// play vs maximum positive momentum (attack player two)
			if ( momentum > 0 && !playerTwo.GetComponent<WarriorController>().IsBroken() )
			{
				// Decay runs only while the losing side isn't broken, so a broken warrior stays
				// pinned at the cap. Overshoot past zero is clamped. With cooldown 0.5 and balance
				// 2, momentum falls by 1 per second.
				momentum -= momentumCooldown * Time.deltaTime * playerTwo.GetComponent<WarriorController>().GetBonuses().balance; 
				if ( momentum < 0 ) { momentum = 0; }
			}
			else if ( momentum < 0 && !playerOne.GetComponent<WarriorController>().IsBroken() ) // play vs maximum negative momentum (attack player one)
			{
				momentum += momentumCooldown * Time.deltaTime * playerOne.GetComponent<WarriorController>().GetBonuses().balance;
				if ( momentum > 0 ) { momentum = 0; }
			}
		
		
			// momentum gaining/losing
		
			// player one attack
			if ( IsAttackTime(playerOne) && isHit(playerOne,playerTwo) )
			{
				// Statistics column from player one's side: 0 when momentum is -5 or lower
				// (losing), 1 between -5 and 5, and 2 at 5 or above.
				int momentumResult = 1;
				if ( momentum < 5 && momentum > -5 )
				{
					momentumResult = 1;
				}
				else if ( momentum < 0 )
				{
					momentumResult = 0;
				}
				else
				{
					momentumResult = 2;
				}
				if ( playerOne.animation.IsPlaying("charge") )
				{
					DuelManager.matchStatisticsP1.hitsCharge[momentumResult]++;
				}
				else if ( playerOne.animation.IsPlaying("slash") )
				{
					DuelManager.matchStatisticsP1.hitsSlash[momentumResult]++;
				}
				else if ( playerOne.animation.IsPlaying("thrust") )
				{
					DuelManager.matchStatisticsP1.hitsThrust[momentumResult]++;
				}
				else if ( playerOne.animation.IsPlaying("bash") )
				{
					DuelManager.matchStatisticsP1.hitsBash[momentumResult]++;
				}

				// A bash deals no damage and leaves momentum unchanged. It only makes the defender
				// receive the bash and shakes the camera.
				if ( playerOne.animation.IsPlaying("bash") )
				{
					playerTwo.GetComponent<WarriorController>().ReceiveBash();
					gameCamera.GetComponent<GameCameraMovement>().AddShake ( 2f );
				}
				else
				{
					//HIT
					float damage = playerOne.GetComponent<WarriorController>().GetBonuses().damage;
					
					// Overturn needs three things: player one behind by more than 6, more
					// dominance after the perk bonuses, and a countering move (charge over slash,
					// slash over thrust, thrust over charge). Damage 4 then becomes (4 + 5) * 2 =
					// 18.
					if (momentum < -6)
					{
						if(playerOne.GetComponent<WarriorController>().GetBonuses().dominance + playerOne.GetComponent<PerkManager>().GetOverturnBonus() > 
							playerTwo.GetComponent<WarriorController>().GetBonuses().dominance + (playerTwo.GetComponent<PerkManager>().GetVsOverturn()))
						{	
							if ( (playerOne.animation.IsPlaying("charge") && playerTwo.animation.IsPlaying("slash")) ||
								(playerOne.animation.IsPlaying("slash") && playerTwo.animation.IsPlaying("thrust")) ||
								(playerOne.animation.IsPlaying("thrust") && playerTwo.animation.IsPlaying("charge")))
							{
								damage = (damage + 5) * 2;
								playerOne.GetComponent<WarriorController>().ShowOverturnText ();
								DuelManager.matchStatisticsP1.overturns++;
							}
						}
					}
					
					HitPlayer( playerTwo, damage );
				}
			}
		
			// player TWO attack
			if (IsAttackTime(playerTwo ) && isHit(playerTwo,playerOne) )
			{
				// Mirror of player one's column: 0 at momentum 5 or more, because positive
				// momentum means player two is losing.
				int momentumResult = 1;
				if ( momentum < 5 && momentum > -5 )
				{
					momentumResult = 1;
				}
				else if ( momentum > 0 )
				{
					momentumResult = 0;
				}
				else
				{
					momentumResult = 2;
				}
				if ( playerTwo.animation.IsPlaying("charge") )
				{
					DuelManager.matchStatisticsP2.hitsCharge[momentumResult]++;
				}
				else if ( playerTwo.animation.IsPlaying("slash") )
				{
					DuelManager.matchStatisticsP2.hitsSlash[momentumResult]++;
				}
				else if ( playerTwo.animation.IsPlaying("thrust") )
				{
					DuelManager.matchStatisticsP2.hitsThrust[momentumResult]++;
				}
				else if ( playerTwo.animation.IsPlaying("bash") )
				{
					DuelManager.matchStatisticsP2.hitsBash[momentumResult]++;
				}

				if ( playerTwo.animation.IsPlaying("bash") )
				{
					playerOne.GetComponent<WarriorController>().ReceiveBash();
					gameCamera.GetComponent<GameCameraMovement>().AddShake ( 2f );
				}
				else
				{
					//HIT
					float damage = playerTwo.GetComponent<WarriorController>().GetBonuses().damage;
					
					// Player two's overturn threshold mirrors player one's: momentum above 6.
					if (momentum > 6)
					{
						if(playerTwo.GetComponent<WarriorController>().GetBonuses().dominance + playerTwo.GetComponent<PerkManager>().GetOverturnBonus() > 
							playerOne.GetComponent<WarriorController>().GetBonuses().dominance + playerOne.GetComponent<PerkManager>().GetVsOverturn())
						{	
							if ( (playerTwo.animation.IsPlaying("charge") && playerOne.animation.IsPlaying("slash")) ||
								(playerTwo.animation.IsPlaying("slash") && playerOne.animation.IsPlaying("thrust")) ||
								(playerTwo.animation.IsPlaying("thrust") && playerOne.animation.IsPlaying("charge"))) 
							{
								damage = (damage + 5) * 2;
								playerTwo.GetComponent<WarriorController>().ShowOverturnText ();
								DuelManager.matchStatisticsP2.overturns++;
							}
						}
					}
	
					HitPlayer( playerOne, damage );
				}
			}
		
			// momentum bars
			if ( momentum >= momentumMax )
			{
				playerTwo.GetComponent<WarriorController>().SetBroken ( true );
				momentum = momentumMax;
			}
			else
			{
				playerTwo.GetComponent<WarriorController>().SetBroken ( false );
			}
			
			if ( momentum <= -momentumMax )
			{
				playerOne.GetComponent<WarriorController>().SetBroken ( true );
				momentum = -momentumMax;
			}
			else
			{
				playerOne.GetComponent<WarriorController>().SetBroken ( false );
			}
		}
	}

	
	/// <summary>
	/// The attacker must be attacking, and the defender must be neither recoiling nor dead. The
	/// checks below then cancel the hit in order, and range is tested only if none of them does.
	/// </summary>
	private bool isHit(GameObject attacker, GameObject defender) // return is attack hit on animation time moment
	{
		
		if ( attacker.GetComponent<WarriorController>().GetState() == WarriorController.CharacterState.attack && 
			defender.GetComponent<WarriorController>().GetState() != WarriorController.CharacterState.recoil && 
			defender.GetComponent<WarriorController>().GetState() != WarriorController.CharacterState.death ) // is attacking
		{
			
			if ( defender.animation.IsPlaying("bash") && IsAttackTime(defender) )
			{
				return false; // bash is uninterruptable, except bash in the same moment :)
			}
			


			if ( attacker.animation.IsPlaying("thrust") && defender.animation.IsPlaying("slash") && isProtected(defender) )
			{
				return false; // without traits thrust vs slash do nothing, if you attack slash
			}
			
			if ( attacker.animation.IsPlaying("slash") && defender.animation.IsPlaying("charge") && isProtected(defender) )
			{
				return false; // without traits slash vs charge do nothing, if you attack charge
			}
			
			if ( defender.animation.IsPlaying("bash") && isProtected(defender) )
			{
				return false; // without traits you cant stop bash attack
			}
			
			
			// A same-type clash against a guarded defender fails unless the attacker's dominance
			// is strictly higher, so ties favour the defender.
			if ( ( attacker.animation.IsPlaying("thrust") && defender.animation.IsPlaying("thrust") && isProtected(defender) ) ||
				( attacker.animation.IsPlaying("slash") && defender.animation.IsPlaying("slash") && isProtected(defender) ) ||
				( attacker.animation.IsPlaying("charge") && defender.animation.IsPlaying("charge") && isProtected(defender) ) )
			{
				if(attacker.GetComponent<WarriorController>().GetBonuses().dominance <= defender.GetComponent<WarriorController>().GetBonuses().dominance)
				{
					return false; // with equal traits thrust vs thrust, attacker will see fail in case of defences
				}
			}


			return IsInRange ( attacker, defender);
		}
		return false;
	}


	
	/// <summary>
	/// Measures distance in the horizontal x-z plane, ignoring height, from the weapon point to the
	/// defender's targetPoint. A bash measures from shieldBoss instead of hitter, and any other
	/// animation never reaches.
	/// </summary>
	public static bool IsInRange ( GameObject attacker, GameObject defender )
	{
		float range;
		
		if( attacker.animation.IsPlaying("thrust") ) // thrust range
		{
			range = 0.65f;
		}
		else if ( attacker.animation.IsPlaying("slash") ) // slash range
		{
			range = 0.65f;
		}
		else if ( attacker.animation.IsPlaying("charge") ) // charge range
		{
			range = 0.75f;
		}
		else if ( attacker.animation.IsPlaying("bash") ) // bash range
		{
			range = 0.85f;
		}
		else
		{
			return false;
		}
		
		Vector2 hitPosition;
		if ( !attacker.animation.IsPlaying("bash") )
		{
			hitPosition = new Vector2 ( attacker.GetComponent<WarriorController>().hitter.position.x, 
				attacker.GetComponent<WarriorController>().hitter.position.z );
		}
		else
		{
			hitPosition = new Vector2 ( attacker.GetComponent<WarriorController>().shieldBoss.position.x, 
				attacker.GetComponent<WarriorController>().shieldBoss.position.z );
		}

		
		Vector2 target;
		target = new Vector2 ();
		target.x = defender.GetComponent<WarriorController>().targetPoint.position.x;
		target.y = defender.GetComponent<WarriorController>().targetPoint.position.z;
		// The test is strictly less than the range, so a thrust at exactly 0.65 misses.
		if ( Vector2.Distance ( hitPosition, target ) < range ) //is weapon close enought
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Turns each animation's hit frames into seconds at 30 frames per second times the clip speed,
	/// and compares them with the warrior's attack time. At speed 1 a thrust hits from 8/30 ≈ 0.267
	/// s to 18/30 = 0.6 s, and at speed 2 from 0.133 s to 0.3 s. Only the first playing clip is
	/// checked, in the order thrust, slash, charge, bash.
	/// </summary>
	public static bool IsAttackTime( GameObject attacker )
	{
		float attackTime = attacker.GetComponent<WarriorController>().GetAttackTime();

		
		
		if( attacker.animation.IsPlaying("thrust") ) // thrust hits between frames 8 and 18
		{
			
			float attackSpeed = attacker.animation["thrust"].speed; // thrust animation speed * fps
			float animationSpeed = 30 * attackSpeed;
			
			int attackBeginFrame = 8;
			int attackEndFrame = 18;
			
			if ( attackTime >= attackBeginFrame / (animationSpeed) && attackTime <= attackEndFrame / (animationSpeed) )
			{
				return true;
			}
		}
		else if ( attacker.animation.IsPlaying("slash") ) // slash is in 0.1-1 range, hit at 0.333|(23,34) or 0.65|(57,62)
		{
			
			float attackSpeed = attacker.animation["slash"].speed; // slash animation speed * fps
			float animationSpeed = 30 * attackSpeed;
			
			int attack1BeginFrame = 23;
			int attack1EndFrame = 34;
			int attack2BeginFrame = 57;
			int attack2EndFrame = 62;
			
			
			if ( attackTime >= attack1BeginFrame / (animationSpeed) && attackTime <= attack1EndFrame / (animationSpeed) )
			{
				return true;
			}
			if ( attackTime >= attack2BeginFrame / (animationSpeed) && attackTime <= attack2EndFrame / (animationSpeed) )
			{
				return true;
			}
		}
		else if ( attacker.animation.IsPlaying("charge") ) // charge hits between frames 23 and 29
		{
			
			float attackSpeed = attacker.animation["charge"].speed; // charge animation speed * fps
			float animationSpeed = 30 * attackSpeed;
			
			int attack1BeginFrame = 23;
			int attack1EndFrame = 29;
			
			if ( attackTime >= attack1BeginFrame / (animationSpeed) && attackTime <= attack1EndFrame / (animationSpeed) )
			{
				return true;
			}
		}
		else if ( attacker.animation.IsPlaying("bash") ) // bash hits between frames 18 and 28
		{
			
			float attackSpeed = attacker.animation["bash"].speed; // bash animation speed * fps
			float animationSpeed = 30 * attackSpeed;
			
			int attack1BeginFrame = 18;
			int attack1EndFrame = 28;
			
			if ( attackTime >= attack1BeginFrame / (animationSpeed) && attackTime <= attack1EndFrame / (animationSpeed) )
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Uses the same frame-to-seconds conversion as IsAttackTime, but the windows are wider: charge
	/// guards from frame 7 to 38. A warrior that isn't in the attack state is never protected.
	/// </summary>
	private bool isProtected(GameObject warrior)
	{
		WarriorController control = warrior.GetComponent<WarriorController>();
		
		if ( control.GetState() != WarriorController.CharacterState.attack )
		{
			return false;
		}
		
		float attackTime = control.GetAttackTime();
		
		
		
		if( warrior.animation.IsPlaying("thrust") ) // thrust is in 0.267-0.6 range, protection at 0.26|(5,19)
		{
			
			float attackSpeed = warrior.animation["thrust"].speed; // thrust animation speed * fps
			float animationSpeed = 30 * attackSpeed;
			
			int attackAngleIn = 5;
			int attackAngleOut = 19;
			if ( attackTime >= attackAngleIn / (animationSpeed) && attackTime <= attackAngleOut / (animationSpeed) )
			{
				return true;
			}
		}
		else if ( warrior.animation.IsPlaying("slash") ) // slash protection at frames (2,36) or (55,68)
		{
			
			float attackSpeed = warrior.animation["slash"].speed; // slash animation speed * fps
			float animationSpeed = 30 * attackSpeed;
			
			int attack1AngleIn = 2;
			int attack1AngleOut = 36;
			int attack2AngleIn = 55;
			int attack2AngleOut = 68;
			
			if ( attackTime >= attack1AngleIn / (animationSpeed) && attackTime <= attack1AngleOut / (animationSpeed) )
			{
				return true;
			}
			if ( attackTime >= attack2AngleIn / (animationSpeed) && attackTime <= attack2AngleOut / (animationSpeed) )
			{
				return true;
			}
		}
		else if ( warrior.animation.IsPlaying("charge") ) // charge protection at frames 7-38
		{
			
			float attackSpeed = warrior.animation["charge"].speed; // charge animation speed * fps
			float animationSpeed = 30 * attackSpeed;
			
			int attackAngleIn = 7;
			int attackAngleOut = 38;
			
			if ( attackTime >= attackAngleIn / (animationSpeed) && attackTime <= attackAngleOut / (animationSpeed) )
			{
				return true;
			}
		}
		else if ( warrior.animation.IsPlaying("bash") ) // bash is in 0-0.9 range, stunif at 0.2 | (4, 19)
		{
			
			float attackSpeed = warrior.animation["bash"].speed; // bash animation speed * fps
			float animationSpeed = 30 * attackSpeed;
			
			int attackFrame1 = 4;
			int attackFrame2 = 19;
			
			if ( attackTime >= attackFrame1 / (animationSpeed) && attackTime <= attackFrame2 / (animationSpeed) )
			{
				return true;
			}
		}
		return false;
	}
	
	private void HitPlayer ( GameObject warrior, float damage )
	{
		// Defense is subtracted from damage with a floor of 1, so damage 6 against defense 10
		// still deals 1. The result moves momentum against the victim.
		float finalDamage = damage - warrior.GetComponent<WarriorController>().GetBonuses().defense;
		if ( finalDamage < 1 ) { finalDamage = 1; }
		
		if( warrior.GetComponent<WarriorController>().playerNum == 1)
		{
			momentum -= finalDamage;
		}
		else
		{
			momentum += finalDamage;
		}	
		
		
		
		float attackType = 1;
		
		
		// Momentum seen from the victim's side, where positive means the victim is ahead. It
		// already includes this hit, so a victim at 0 taking 6 lands at -6 and gets type 2.
		float momentumTemp = momentum;
		if ( warrior.GetComponent<WarriorController>().playerNum == 2 ) { momentumTemp *= -1; }
		
		// Severity runs from 1 to 3. A victim ahead by 5 or more gets 2 under 8 damage and 3
		// otherwise. Near even, the cutoffs 5 and 7 give 1, 2 or 3. Behind, the result is 2 up to
		// 5 damage and 3 above. At or past the cap it is always 3.
		if ( momentumTemp >= 5 )
		{
			if ( finalDamage < 8 )
			{
				attackType = 2;
			}
			else
			{
				attackType = 3;
			}
		}
		else if ( momentumTemp < 5 && momentumTemp > -5 )
		{
			if ( finalDamage <= 5 )
			{
				attackType = 1;
			}
			else if ( finalDamage <= 7 )
			{
				
				attackType = 2;
			}
			else
			{
				attackType = 3;
			}
		}
		else if ( momentumTemp > -momentumMax )
		{
			if ( finalDamage <= 5 )
			{
				attackType = 2;
			}
			else
			{
				attackType = 3;
			}
		}
		else
		{
			attackType = 3;
		}
		
		// Only severity 3 shakes the camera, and the sign tells which side was hit: -3 for player
		// one, +3 for player two.
		if ( attackType == 3 )
		{
			if ( warrior.GetComponent<WarriorController>().playerNum == 1 )
			{
				gameCamera.GetComponent<GameCameraMovement>().AddShake (- attackType );
			}
			else
			{
				gameCamera.GetComponent<GameCameraMovement>().AddShake ( attackType );
			}
		}
		warrior.GetComponent<WarriorController>().TakeHit( attackType );
		
		// Each damaging hit lowers the cap until it reaches momentumMin, so going from 20 to 10 at
		// 0.25 per hit takes 40 hits. Bashes bypass HitPlayer and don't shrink it.
		if ( momentumMax > momentumMin )
		{
			momentumMax -= momentumBarReduction;
			if ( momentumMax < momentumMin ) { momentumMax = momentumMin; }
		}
	}
	
	public static float GetMomentum()
	{
		// Clamps the stored momentum to the current cap but returns the value read before
		// clamping, so a caller can see it beyond the cap once.
		float momentumResult = momentum;
		if ( momentumResult > momentumMax )
		{
			momentum = momentumMax;
			
		}
		else if ( momentumResult < -momentumMax )
		{
			momentum = -momentumMax;
		}
		return momentumResult;
	}
	
	public static float GetMomentumMax()
	{
		return momentumMax;
	}

	public static bool IsMinMomentumBar ()
	{
		// True once the cap has shrunk to its floor.
		if ( momentumMax <= momentumMin ) { return true; }
		return false;
	}

	public static float GetMomentumMaxInitial()
	{
		return momentumMaxInitial;
	}
	
	public static void Recover ( int playerNum )
	{
		// Puts momentum just inside the given player's broken threshold. With cap 20, player one
		// recovers to -19.8 and player two to 19.8, so the broken flag clears next frame but a
		// small hit breaks them again.
		momentum = -0.99f * momentumMax;
		if ( playerNum == 2 ) { momentum *= -1; }
	}
}
