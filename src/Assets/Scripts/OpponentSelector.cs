/*
 * Runs a three-choice opponent picker before a duel. Init uses the player's potential level to
 * pick one column of the static tables, builds three screens (one per difficulty tier) and gives
 * each a glory multiplier from the player's perks. Update moves a wrapping focus between the
 * screens, and when a session id is set it swaps in opponents from StatsSender's bank once their
 * fetch is ready. OnGUI draws the choices, the focused opponent and the player's warrior. Finish
 * copies the focused choice into PersistentData and restarts the DuelManager; Update and OnGUI act
 * only while the static isActive is set, which only Init does.
 */
using UnityEngine;

public class OpponentSelector : MonoBehaviour {
	
	public DuelManager duelManager;
	public GUISkin guiSkin;
	public Texture background;
	public Texture perkBackgroundLarge;
	public Texture clanBear;
	public Texture clanEagle;
	public Texture clanElk;
	public Texture religionChristian;
	public Texture religionPagan;
		
	public static bool isActive = false;
			
	/// <summary>
	/// Rows are the three tiers (screen indices 0 to 2) and columns are potentialLevel - 1, so
	/// potential levels 1 to 10 are valid; for potential level 3, column 2 gives opponent levels 4,
	/// 5 and 6.
	/// </summary>
	public static int[,] opponentLevels = new int[,] {		{0,2,4,5,6,7,8,9,10,12},
															{1,3,5,6,7,8,9,10,11,12},
															{3,4,6,7,9,10,11,12,12,12} };
	
	/// <summary>
	/// Indexed like opponentLevels; for potential level 3 the tiers get difficulties 2, 3 and 4.
	/// </summary>
	public static int[,] difficultyLevels = new int[,] {	{0,1,2,3,4,5,6,7,8,12},
															{1,2,3,4,5,6,7,8,9,12},
															{2,3,4,5,5,7,8,9,11,12} };
	
	/// <summary>
	/// Indexed like opponentLevels; for potential level 3 the labels are "Easy", "Medium" and
	/// "Hard".
	/// </summary>
	public static string[,] difficultyLabels = new string[,] {	{"Very Easy","Very Easy","Easy","Easy","Easy","Medium" ,"Medium","Hard"      ,"Very Hard"     ,"Ultimate"},
															  	{"Easy"     ,"Easy"     ,"Medium","Medium","Medium","Medium","Hard"  ,"Hard"      ,"Very Very Hard","Ultimate"},
															  	{"Medium"   ,"Medium"   ,"Hard"  ,"Hard"  ,"Hard"  ,"Hard"  ,"Hard"  ,"Very Hard" ,"Ultimate"     ,"Ultimate"} 
															 };
	
	private OpponentSelectScreen[] screens;
	
	/// <summary>
	/// Set in Init so that a Continue release within 0.5 seconds of opening is ignored.
	/// </summary>
	private float timerStart;
	/// <summary>
	/// Time of the last focus move; with uiResponseLimit it allows at most one move per 0.1 seconds
	/// while a stick is held.
	/// </summary>
	private float uiResponseTimer;
	private float uiResponseLimit = 0.1f;
	/// <summary>
	/// Index into screens, kept in 0 to 2 by wrapping; Init does not reset it, so a later Init
	/// keeps the last focused tier.
	/// </summary>
	private int focus = 1;
	
	private Vector2 perkListScrollPosition;
	/// <summary>
	/// Makes repeated Init calls do nothing until Finish clears it.
	/// </summary>
	private bool isInit;
	private StatsSender statsSender;
	
	
	void Start () {
		statsSender = GameObject.Find("StatsSender").GetComponent<StatsSender>();
	}
	
	
	public void Init () {
		if(!isInit) {
			
			isInit = true;
			timerStart = Time.time;
			uiResponseTimer = Time.time;
			isActive = true;
						
			// Used as column potentialLevel - 1 in all three tables, so it must be in 1 to 10.
			int potentialLevel = Experience.GetPotentialLevel( PersistentData.playerOneData.experience );
			
			screens = new OpponentSelectScreen[3];
			screens[0] = new OpponentSelectScreen(this, difficultyLabels[0,potentialLevel-1], opponentLevels[0,potentialLevel-1], difficultyLevels[0,potentialLevel-1]);
			screens[1] = new OpponentSelectScreen(this, difficultyLabels[1,potentialLevel-1], opponentLevels[1,potentialLevel-1], difficultyLevels[1,potentialLevel-1]);
			screens[2] = new OpponentSelectScreen(this, difficultyLabels[2,potentialLevel-1], opponentLevels[2,potentialLevel-1], difficultyLevels[2,potentialLevel-1]);
			
			// The bonuses are computed only after all three screens exist, because
			// GetEffectAtStart may write randomGloryBonus into screens[screenIndex].
			screens[0].gloryBonus = GetGloryMultiplyer(screens[0].opponent.level, screens[0].opponent.perks, 0);
			screens[1].gloryBonus = GetGloryMultiplyer(screens[1].opponent.level, screens[1].opponent.perks, 1);
			screens[2].gloryBonus = GetGloryMultiplyer(screens[2].opponent.level, screens[2].opponent.perks, 2);
			
			// Without perk id 17 the shared random glory bonus is cleared to 0.
			if(!PlayerHasPerk(17)) {
				PersistentData.randomGloryBonus = 0;
			}
			
			if(PersistentData.sessionId != -1) {
				statsSender.InitializeOpponentsBanks();
			}
			
			// Marks only the focused screen as active.
			UpdateActivations();
			
		}
	}
	
	
	private bool PlayerHasPerk(int perkId) {
		foreach(Perk perk in PersistentData.playerOneData.perks) {
			if(perk.perkId == perkId) {
				return true;
			}
		}
		return false;
	}
	
	
	void Update () {
		if(isActive) {
			
			// Move right or UpDown down advances focus, wrapping from 2 to 0; the timer check
			// throttles held input.
			if( Time.time - uiResponseTimer > uiResponseLimit && ( Input.GetAxis("Move") > 0.5f || Input.GetAxis("UpDown") < -0.5f ) ) {
				
				uiResponseTimer = Time.time;
				
				focus++;
				if(focus > 2) focus = 0;
				
			} else if( Time.time - uiResponseTimer > uiResponseLimit && ( Input.GetAxis("Move") < -0.5f || (Input.GetAxis("UpDown") > 0.5f) ) ) {
				
				uiResponseTimer = Time.time;
				
				focus--;
				if(focus < 0) focus = 2;
				
			} else if( Input.GetButtonUp("Continue") && Time.time - timerStart > 0.5f ) {
				Finish();
			}
			
			// Polled every frame: the bank is keyed by the current opponent's level, and when it
			// is ready the opponent is replaced and its glory multiplier recomputed, which also
			// rerolls any random bonus.
			if(PersistentData.sessionId != -1) {
				for(int i=0; i< 3; i++) {
					if(StatsSender.GetOpponentFetchState(screens[i].opponent.level) == OpponentFetchState.ready) {
						screens[i].opponent = StatsSender.GetOpponentFromBank(screens[i].opponent.level);
						screens[i].gloryBonus = GetGloryMultiplyer(screens[i].opponent.level, screens[i].opponent.perks, i);
					} 
				}
			}
					
			UpdateActivations();	
			
		}
		
	}
	
	
	void OnGUI () {
		
		if(isActive) {
			Texture clanTexture = null; 
			Texture religionTexture = null; 
			Rect clanRect = new Rect(250,192,40,40);
			
			GUI.skin = guiSkin;
			
			GUI.DrawTexture(new Rect(20,18,709,564), background);
			
			for(int i=0; i<3; i++) {
				
				if(PersistentData.sessionId != -1) {
					// A tier still fetching shows only "Searching..." and skips its button, so it
					// cannot be clicked.
					if(StatsSender.GetOpponentFetchState(screens[i].opponent.level) == OpponentFetchState.searching || StatsSender.GetOpponentFetchState(screens[i].opponent.level) == OpponentFetchState.uninitialized) {
						GUI.contentColor = Color.black;
						GUI.Label(new Rect(619,48+70*i,100,30), "Searching...");
						continue;
					}
				} 
				
				if(focus == i) {
					GUI.backgroundColor = Color.black;
					GUI.contentColor = Color.white;
				} else {
					GUI.contentColor = Color.black;
					GUI.backgroundColor = Color.white;
				}
				
				// Rows are 70 pixels apart, so the row for index 2 starts at y = 168; clicking a
				// row focuses it.
				if( GUI.Button(new Rect(375,28+70*i,344,60), string.Empty) ) {
					focus = i;
				}
				
				string expString = screens[i].difficultyLabel + " - Glory x" + screens[i].gloryBonus + ", " + Experience.GetExperience(PersistentData.playerOneData.level, screens[i].opponent.level) + " exp";
				GUI.Label(new Rect(619,48+70*i,100,30), screens[i].opponent.name );
				GUI.Label(new Rect(385,48+70*i,240,30), expString );
			}
			
			// While the focused opponent is still fetching, its details and the Next button are
			// hidden.
			bool focusSearching = false;
			if(PersistentData.sessionId != -1) {
				if(StatsSender.GetOpponentFetchState(screens[focus].opponent.level) == OpponentFetchState.searching || StatsSender.GetOpponentFetchState(screens[focus].opponent.level) == OpponentFetchState.uninitialized) {
					GUI.contentColor = Color.black;
					GUI.Label(new Rect(170,200,100,30), "Searching...");
					focusSearching = true;
				}
			}
			
			if(!focusSearching) {
				GUI.backgroundColor = Color.white;
				
				GUI.contentColor = Color.red;
				GUI.Label(new Rect(40,40,220,30), screens[focus].opponent.name );
				float labelLevel = screens[focus].opponent.level;
				
				// Negative opponent levels are shown as 0.
				if(labelLevel < 0) labelLevel = 0;
				
				GUI.Label(new Rect(295,40,200,30), "Level " + labelLevel);	
				if(screens[focus].opponent.creator != null && screens[focus].opponent.creator.Length > 0) {
					GUI.Label(new Rect(60,60,250,30), "by " + screens[focus].opponent.creator);
				}
				GUI.contentColor = Color.white;
				GUI.Label(new Rect(40,100,120,30), screens[focus].difficultyLabel + " -");
				GUI.Label(new Rect(160,100,120,30), "Glory x" + screens[focus].gloryBonus );
				GUI.Label(new Rect(160,130,120,30), Experience.GetExperience(PersistentData.playerOneData.level, screens[focus].opponent.level) + " exp");
							
				// Content height is 20 plus 60 per perk slot, matching the 60-pixel rows drawn
				// below.
				perkListScrollPosition = GUI.BeginScrollView(
					new Rect(40,180,290,380), 
					perkListScrollPosition,  
					new Rect(40,180,270,20+ (screens[focus].opponent.perks.Length *60) )
				);
							
				GUI.contentColor = Color.black;
				
				for(int i = 0; i < screens[focus].opponent.perks.Length; i++) {
			
					// Slots with perk id 0 or less are skipped but still keep their 60-pixel
					// space.
					if ( screens[focus].opponent.perks[i].perkId > 0 ) {
						GUI.DrawTexture(new Rect(40, 180+60*i, 260, 60), perkBackgroundLarge);
						GUI.Label(new Rect(50, 180+8+60*i, 240, 24), screens[focus].opponent.perks[i].name);
						GUI.Label(new Rect(50, 180+30+60*i, 240, 24), screens[focus].opponent.perks[i].description );
					}
				
				}
				
				clanTexture = null; 
				religionTexture = null; 
				clanRect = new Rect(250,192,40,40);
				
				// The clan icon comes from perk slot 0 (ids 1, 2, 3 give elk, bear, eagle) and the
				// religion icon from slot 2 (56 Christian, 57 pagan); the length checks allow
				// shorter perk arrays.
				if(screens[focus].opponent.perks.Length > 0) {
					if(screens[focus].opponent.perks[0].perkId == 1) {
						clanTexture = clanElk;
					} else if(screens[focus].opponent.perks[0].perkId == 2) {
						clanTexture = clanBear;
					} else if(screens[focus].opponent.perks[0].perkId == 3) {
						clanTexture = clanEagle;
					}
				}
				
				if(screens[focus].opponent.perks.Length > 2) {
					if(screens[focus].opponent.perks[2].perkId == 56) {
						religionTexture = religionChristian;
					} else if(screens[focus].opponent.perks[2].perkId == 57) {
						religionTexture = religionPagan;
					}
				}
				
				if(clanTexture != null) {
					GUI.DrawTexture(
						clanRect, 
						clanTexture
					); 
				}	
				
				// The religion icon is drawn 120 pixels below the clan icon, still inside the
				// scroll view.
				clanRect = new Rect(250,312,40,40);
				if(religionTexture != null) {
					GUI.DrawTexture(
						clanRect, 
						religionTexture
					); 
				}	
				
				GUI.EndScrollView();
				
				GUI.backgroundColor = Color.black;
				GUI.contentColor = Color.red;
				if( GUI.Button(new Rect(406, 527, 234, 45), "Next") ) {
					Finish();
				}
			}
			
			
			GUI.backgroundColor = Color.white;
			GUI.contentColor = Color.red;
			GUI.Box(new Rect(385,272,334,240), "Your Warrior:");
						
			GUI.contentColor = Color.black;
			GUI.Label(new Rect(395,290,200,26), PersistentData.playerOneData.name );
			GUI.Label(new Rect(659,290,60,26), "Level " + PersistentData.playerOneData.level );
			
			GUI.contentColor = Color.red;
			if(PersistentData.playerOneData.creator != null) {
				GUI.Label(new Rect(415,305,250,26), "by " + PersistentData.playerOneData.creator );
			}
						
			GUI.contentColor = Color.black;
			for(int i = 0; i < PersistentData.playerOneData.perks.Length; i++) {
		
				if ( PersistentData.playerOneData.perks[i].perkId > 0 ) {
					GUI.Label(new Rect(415, 325+24*i, 300, 20), PersistentData.playerOneData.perks[i].description );
				}
			}
			
			clanTexture = null; 
			religionTexture = null; 
			clanRect = new Rect(649,340,64,64);
			
			// Unlike the opponent branch, the player's slots 0 and 2 are read without length
			// checks, so the player must have at least three perk slots.
			if(PersistentData.playerOneData.perks[0].perkId == 1) {
				clanTexture = clanElk;
			} else if(PersistentData.playerOneData.perks[0].perkId == 2) {
				clanTexture = clanBear;
			} else if(PersistentData.playerOneData.perks[0].perkId == 3) {
				clanTexture = clanEagle;
			}
						
			if(PersistentData.playerOneData.perks[2].perkId == 56) {
				religionTexture = religionChristian;
			} else if(PersistentData.playerOneData.perks[2].perkId == 57) {
				religionTexture = religionPagan;
			}
			
			if(clanTexture != null) {
				GUI.DrawTexture(
					clanRect, 
					clanTexture
				); 
			}	
			
			clanRect = new Rect(649,410,64,64);
			if(religionTexture != null) {
				GUI.DrawTexture(
					clanRect, 
					religionTexture
				); 
			}
			
			// For example, if the next level needs 500 exp and the player has 320, the label reads
			// 180.
			int expNeeded = Experience.GetExpForLevel( PersistentData.playerOneData.level + 1);
			string expToNext = " exp to next level: " + (expNeeded - PersistentData.playerOneData.experience);
			
			if(PersistentData.playerOneData.level >= Experience.maxLevel) {
				expToNext = " Level cap reached";
			}
			
			string statsInfo = PersistentData.playerOneData.glory + " Glory, " + expToNext ;
			
			GUI.Label(new Rect(395,485,300,22), statsInfo );
		}
		
	}
	
	/// <summary>
	/// Exactly one screen, the one at focus, is marked active.
	/// </summary>
	public void UpdateActivations() {
		for(int i=0; i<screens.Length; i++) {
			if(focus == i) {
				screens[i].isActive = true;
			} else {
				screens[i].isActive = false;
			}
		}
	}
	
	
	/// <summary>
	/// Only the focused screen's opponent, difficulty and random bonus are kept; clearing isInit
	/// lets the next Init rebuild all three choices.
	/// </summary>
	private void Finish () {
		PersistentData.playerTwoData = screens[focus].opponent;
		PersistentData.difficulty = screens[focus].difficulty;
		PersistentData.randomGloryBonus = screens[focus].randomGloryBonus;
		Debug.Log("Random glory bonus set to " + PersistentData.randomGloryBonus);
		isActive = false;
		isInit = false;
		duelManager.Restart();
	}
	
	
	/// <summary>
	/// Perks at index 0 to 6 go in a left column at y = 40 + 26 * i; from index 7 on, x moves to
	/// 320 and y to -142 + 26 * i, so index 7 starts at y = 40 again.
	/// </summary>
	private void ShowOpponentPerks(WarriorData opponent, Rect area) {
		GUI.BeginGroup(area);
		int offset = 40;
		int xOffset = 0;
		for(int i = 0; i < opponent.perks.Length; i++) {
		
			if ( opponent.perks[i].perkId > 0 ) {
				if(i > 6) {
					offset = -142;
					xOffset = 320;
				}
				
				GUI.backgroundColor = Color.black;
				GUI.Box(new Rect(xOffset, offset+26*i, 320, 22), string.Empty);
				GUI.contentColor = Color.white;
				GUI.Label(new Rect(10+xOffset, offset+26*i, 280, 20), opponent.perks[i].description );
			}
		}
		GUI.EndGroup();
	}
	
	
	/// <summary>
	/// Adds the strengths of every glory effect on the player's perks that is active against these
	/// opponent perks, then scales the base multiplier for the opponent level: a base of 1.5 with a
	/// sum of 0.2 gives 1.5 * 1.2 = 1.8.
	/// </summary>
	private float GetGloryMultiplyer(int opponentLevel, Perk[] opponentPerks, int screenIndex) {
		
		
		float sum = 0;
		
		foreach(Perk perk in PersistentData.playerOneData.perks) {
		
			for(int i=0; i < perk.effectTypes.Length; i++) {
				
				if(	IsActiveAtStart(perk, i, opponentPerks) ) {
					
					if( perk.effectTypes[i] == Perk.EffectType.Glory ) {
						sum += GetEffectAtStart(perk, i, screenIndex);
					}
					
				}
			}
		}
		
		float multiplyer = Glory.GetOpponentMultiplyer(opponentLevel) * (1 + sum);
		
		return multiplyer;
	}
	
	
	/// <summary>
	/// Checks the condition at effectIndex. clan_other needs different clan ids in slot 0 and an
	/// enemy clan other than 4; clan_same needs equal ids; the religion checks need an enemy slot 2
	/// with id 56 or 57. Slot 0 of both arrays is read without a length check.
	/// </summary>
	public bool IsActiveAtStart( Perk perk, int effectIndex, Perk[] enemyPerks ) {
		Perk[] yourPerks = PersistentData.playerOneData.perks;
		
		// always active
		if ( perk.conditions[effectIndex] == Perk.ConditionType.always) 
			return true;
	
		if ( perk.conditions[effectIndex] == Perk.ConditionType.clan_other 
		     	&& yourPerks[0].perkId != enemyPerks[0].perkId
				&& enemyPerks[0].perkId != 4
		) {
			return true;
		}

		if ( perk.conditions[effectIndex] == Perk.ConditionType.clan_same
		     	&& yourPerks[0].perkId == enemyPerks[0].perkId
		) {
			return true;
		}
		

		if ( perk.conditions[effectIndex] == Perk.ConditionType.vs_christian 
		     	&& enemyPerks.Length > 2
			 	&& enemyPerks[2].perkId == 56
		) {
			return true;
		}
		
		if ( perk.conditions[effectIndex] == Perk.ConditionType.vs_pagan 
		    	&& enemyPerks.Length > 2
			 	&& enemyPerks[2].perkId == 57
		) {
			return true;
		}
		
		
		return false;
	}
	
	
	/// <summary>
	/// A negative strength means a random strength from Random.value (0 to 1). It is stored on the
	/// screen so Finish can pass it on, and each call rolls a new value that replaces the previous
	/// one.
	/// </summary>
	private float GetEffectAtStart(Perk perk, int effectIndex, int screenIndex) {
		
		if( perk.effectStrengths[effectIndex] < 0) {
			float val = Random.value;
			screens[screenIndex].randomGloryBonus = val;
			return val;
		} 
		
		return perk.effectStrengths[effectIndex];
		
	}
	
}
