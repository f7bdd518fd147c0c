/*
 * Runs one duel scene as a state machine whose current state lives in PersistentData, so it
 * survives scene loads. Start resets the static match fields, places both warriors and enters
 * intro. Update holds keypresses back for waitTime, moves intro to playing and outro to levelup,
 * opponent selection or defeat, and narrows maxDistance when momentum is lopsided. EndGame scores
 * rewards, glory and experience, sends statistics, sets the isLevelup flag that Update reads later
 * and switches to outro. SetGameState opens the matching screen and shows or hides the UI.
 */
using UnityEngine;
public class DuelManager : MonoBehaviour {
	public GameObject playerOne;
	public GameObject playerTwo;
	public float waitTime = 1f;
	public GUIText mainText;
	public GUIText p1name;
	public GUIText p2name;
	public GameObject ui;
	private static StatsSender statsSender;	
	public static MatchStatistics matchStatisticsP1;	// KONGREGATE-API: these statistics are submitted to kongregate when a match ends
	public static MatchStatistics matchStatisticsP2;
	public OpponentSelector opponentSelector;
	public LevelupScreen levelupScreen;
	/// <summary>
	/// Wall-clock start of the current pause; System.DateTime is used because Time.time stops
	/// advancing while timeScale is 0.
	/// </summary>
	private System.DateTime pauseStartTime;
	/// <summary>
	/// Set by EndGame and read in Update once the outro keypress arrives, so EndGame must run
	/// before that keypress for a level-up screen to appear.
	/// </summary>
	private bool isLevelup;

	public static float maxDistance = 7.5f;
	/// <summary>
	/// Copies maxDistance's initial 7.5 when the class is initialised, so it keeps the unscaled
	/// distance while Update rescales maxDistance.
	/// </summary>
	private static float maxDistanceBase = maxDistance;  
	
	/// <summary>
	/// One timer drives duelTime, the input delay in Update and the text delay in setMainUIText;
	/// these statics outlive the scene, which is why Start resets them.
	/// </summary>
	private static float timerStart = 0f;
	private static string textMessage = string.Empty;
	private static bool gameEndStatsSent = false;
	
	public static int players = 1;
	
	private static bool isPaused = false;
	private static float duelTime;

	void Start () { 

		if(!PersistentData.isLoaded) {	// @kongregate only
			 Application.LoadLevel("Splash");
		} 	
     	
     	PersistentData.matchCount++;		// @kongregate only
     	PersistentData.matchCountTotal++;　	// @kongregate only
		// Random.value * 2π gives a starting angle anywhere around the arena, in radians.
		playerOne.GetComponent<WarriorController>().arenaAngle = Random.value * System.Math.PI * 2;
		// Player two starts 0.15 radians further round, close beside player one.
		playerTwo.GetComponent<WarriorController>().arenaAngle = playerOne.GetComponent<WarriorController>().arenaAngle + 0.15f;
		
		SetGameState(GameState.intro);
		
		timerStart = Time.time;
		
		// Names are read after SetGameState(intro) has assigned each warrior its PersistentData.
		p1name.text = playerOne.GetComponent<WarriorController>().GetName();
		p2name.text = playerTwo.GetComponent<WarriorController>().GetName();
		
		gameEndStatsSent = false;
		
		statsSender = (StatsSender)FindObjectOfType(typeof(StatsSender));					// KONGREGATE-API
		
		isPaused = false;
		Time.timeScale = 1;
		
		duelTime = 0;
	
		Glory.Init();
		// Fresh statistics for every match; the null check in Update covers frames before Start
		// has run.
		matchStatisticsP1 = new MatchStatistics();											// KONGREGATE-API
		matchStatisticsP2 = new MatchStatistics();											// KONGREGATE-API
		
	}
	
	void Update () {
		
		// Stays frozen while paused, because Time.time does not advance at timeScale 0, and drops
		// to zero whenever ResetUITimer is called.
		duelTime = Time.time - timerStart;
		
		// Checked outside the delay and pause gate so that a paused game can still be unpaused.
		if(Input.GetButtonDown("Back") || Input.GetButtonDown("Help") || Input.GetKeyUp("p")) {
			TogglePause();
   		}

		if((Time.time - timerStart) > waitTime && !isPaused) {
			if(GetGameState() == GameState.outro && Input.anyKey) {	// if round has ended
				// Zero momentum counts as a loss here and leads to LoseGame.
				if(HitResolver.GetMomentum() > 0) {	// if player won
					if(isLevelup) {
						SetGameState(GameState.levelup);
					} else SetGameState(GameState.selectOpponent);
				} else LoseGame();			// if player lost: load camp with dead flag
			} else if(GetGameState() == GameState.intro && Input.anyKey) {
	    		matchStatisticsP1.startTime = System.DateTime.Now;
	    		matchStatisticsP2.startTime = System.DateTime.Now;
	    		SetGameState(GameState.playing);	
    		}
			// Beyond ±65% of maximum momentum the arena shrinks, for example at -0.8: 7.5 × (1.65
			// − 1.2) = 3.375, and at +1.0: 7.5 × 0.15 = 1.125.
			float momentumPercentage = HitResolver.GetMomentum() / HitResolver.GetMomentumMax();
			if(momentumPercentage < -0.65f) {
				maxDistance = maxDistanceBase * (1.65f + momentumPercentage * 1.5f);
			} else if(momentumPercentage > 0.65f) {
				maxDistance = maxDistanceBase * (1.65f - momentumPercentage * 1.5f);
			} else maxDistance = maxDistanceBase;
		}
		
		
		if(GetGameState() == GameState.outro && !gameEndStatsSent) {	 // send end-game stats once for current outro state 
																		// (but cheaper to do more often than end of state change)
			gameEndStatsSent = true;
		}
		
		if(matchStatisticsP1 != null) {
			// -1 marks an angle not yet recorded, so the first frame fills both the minimum and
			// the maximum; afterwards only new extremes and their positions replace them.
			if(matchStatisticsP1.minAngle == -1 || playerOne.GetComponent<WarriorController>().arenaAngle < matchStatisticsP1.minAngle) {
				matchStatisticsP1.minAngle = playerOne.GetComponent<WarriorController>().arenaAngle;
				matchStatisticsP1.minPos = playerOne.transform.position;
			}
			if(matchStatisticsP1.maxAngle == -1 || playerOne.GetComponent<WarriorController>().arenaAngle > matchStatisticsP1.maxAngle) {
				matchStatisticsP1.maxAngle = playerOne.GetComponent<WarriorController>().arenaAngle;
				matchStatisticsP1.maxPos = playerOne.transform.position;
			}
		}
		
		setMainUIText();

	}
	
	
	public void Restart() {
		 PersistentData.gameState = GameState.intro;
		 Application.LoadLevel("Arena");
	}
	
	public void LoseGame() {
		statsSender.GetTopten();
		statsSender.GetCareerPosition();
		PersistentData.gameState = GameState.dead;
		Application.LoadLevel("Camp");
	}

	public void Quit() {
		PersistentData.gameState = GameState.characterCreation;
		Application.LoadLevel("Camp");
	}
	
	private void setMainUIText() {
		
		// A message queued by SetText is shown once, then cleared.
		if(textMessage.Length > 0) {
			mainText.text = textMessage;
			textMessage = string.Empty;
			// This also restarts the input delay in Update and zeroes duelTime.
			ResetUITimer();
		}
		
		// State text replaces a queued message only after waitTime has passed since it appeared.
		if((Time.time - timerStart) > waitTime) {
			if((GetGameState() == GameState.intro)) {
				mainText.text = "Ready";
	    	} else if(GetGameState() == GameState.outro) {
					mainText.material.color = Color.red;
					if(HitResolver.GetMomentum() < 0) {
						mainText.text = playerTwo.GetComponent<WarriorController>().GetName() + " Wins";
					} else {
						mainText.text = playerOne.GetComponent<WarriorController>().GetName() + " Wins";
					}
			} else {
	    		mainText.text = string.Empty;
	    	}   
		}

	}
	
	public static void ResetUITimer() {
		timerStart = Time.time;
	}
	
	public static void SetText(string newText) {
		textMessage = newText;
	}

	public void EndGame(WarriorController p1, WarriorController p2) {
		
		// stats
		if(HitResolver.GetMomentum() > 0) { 							    // KONGREGATE-API
			// Zero momentum falls to the else branch and records player two as the winner.
			Glory.SetReward(Reward.Victory);
			matchStatisticsP1.victory = 1;
			matchStatisticsP2.victory = 0;
		} else {
			matchStatisticsP1.victory = 0;
			matchStatisticsP2.victory = 1;
		}
		matchStatisticsP1.endTime = System.DateTime.Now;
		matchStatisticsP2.endTime = System.DateTime.Now;
		
		float matchTime = matchStatisticsP1.GetMatchTime();
		// Quick needs both a short match and a win, while Flawless, Accuracy, Overturn and Battle
		// are granted whether player one won or lost.
		if(matchTime < 15 && HitResolver.GetMomentum() > 0) {
			Glory.SetReward(Reward.Quick);
		}
		if(matchStatisticsP1.damageTaken == 0) {
			Glory.SetReward(Reward.Flawless);
		}
		if(matchStatisticsP1.GetAccuracy() > 0.75f) {
			Glory.SetReward(Reward.Accuracy);
		}
		if(matchStatisticsP1.broken > 0) {
			// Recovered needs at least one break plus either a win or a second break; one break in
			// a lost match gives nothing.
			if(HitResolver.GetMomentum() > 0 || matchStatisticsP1.broken > 1) {
				Glory.SetReward(Reward.Recovered);
			}
		}
		if(matchStatisticsP1.overturns > 0) {
			Glory.SetReward(Reward.Overturn);
		}
		if(HitResolver.IsMinMomentumBar()) {
			Glory.SetReward(Reward.Battle);
		}
		if(matchStatisticsP1.broken > 2 && matchStatisticsP2.broken > 2) {
			Glory.SetReward(Reward.BackAndForth);
		}
		
		// All rewards set above feed this total, weighed against the opponent's level.
		int reward = Glory.GetTotalReward(p1, p2.GetLevel()); // @Glory
		p1.AddGlory(reward);
		PersistentData.playerOneData.glory = p1.GetWarriorData().glory;
		matchStatisticsP1.glory = reward;
		print(matchStatisticsP1.ToString());
		print(matchStatisticsP2.ToString());
		statsSender.SendMatchEndStats(matchStatisticsP1, matchStatisticsP2);	// KONGREGATE-API
		
		// Career-mode Level & Experience
		int playerWonRound = 0;		// @kongregate only
		if(HitResolver.GetMomentum() > 0) { 
			playerWonRound = 1;
		}
		int experience = 0;
		if(HitResolver.GetMomentum() > 0) { 
			// Experience comes only from a win, for example level 2 against level 4 gives 200 + 2
			// × 100 = 400, and level 4 against level 2 gives 200 − 50 = 150, never under 50.
			experience = Experience.GetExperience(PersistentData.playerOneData.level, PersistentData.playerTwoData.level);
		}
		PersistentData.playerOneData.experience += experience;
		isLevelup = Experience.IsLevelUp(PersistentData.playerOneData.level, PersistentData.playerOneData.experience);
		if(isLevelup) {
			// GetLevel caps the new level at Experience.maxLevel, which is 5.
			PersistentData.playerOneData.level = Experience.GetLevel(PersistentData.playerOneData.experience);
			print("Level up! New level: " + PersistentData.playerOneData.level + " (" + PersistentData.playerOneData.experience + " exp)");
		}
		
		
		// submit statistics		
		Kongregate kongregate = GameObject.Find("Kongregate").GetComponent<Kongregate>();
		kongregate.SubmitMatchEndStats(reward);		// @kongregate only
		statsSender.UpdateCharacter(playerWonRound, reward, experience, 0);
		PersistentData.careerStats.AddMatchStats(matchStatisticsP1, matchStatisticsP2);

		if(HitResolver.GetMomentum() < 0) {								// char has lost - save career stats to highscores

			statsSender.SendCareerEndStats();		
		}

		// Outro comes last, so the statistics, experience and isLevelup flag are ready when Update
		// acts on the next keypress.
		SetGameState(GameState.outro);	// start remove hits and everything else
		
	}

	public GameState GetGameState() {
		return PersistentData.gameState;
	}

	public void SetGameState(GameState newState) {
		
		if(newState == GameState.selectOpponent) {
	    	opponentSelector.Init();
	    } else if(newState == GameState.levelup) {
	    	levelupScreen.Init();
	    }
	    
	    // Warrior data is assigned before Init is called on each warrior.
	    if(newState == GameState.intro) {

			playerOne.GetComponent<WarriorController>().SetWarriorData(PersistentData.playerOneData);
			playerTwo.GetComponent<WarriorController>().SetWarriorData(PersistentData.playerTwoData);
			
			playerOne.GetComponent<WarriorController>().Init();
			playerTwo.GetComponent<WarriorController>().Init();
	    }
	    
	    if(newState == GameState.intro || newState == GameState.outro || newState == GameState.playing) {
			// The UI is shown by placing it at the origin and hidden by moving it 100 units up.
			ui.transform.position = new Vector3(0, 0, 0); // show ui
		} else ui.transform.position = new Vector3(0, 100, 0);
	
	    PersistentData.gameState = newState;

	}
	
	public void Pause() {
		pauseStartTime = System.DateTime.Now;
		// Stops scaled time, so Time.time, duelTime and physics all freeze until UnPause.
		Time.timeScale = 0f;
		
		isPaused = true;
		ui.transform.position = new Vector3(0, 100, 0); // hide ui because pause menu is being used instead

	}
	
	public void UnPause() {
		
		if(PersistentData.gameState == GameState.playing) {
			// Only pauses taken while playing are added, so a pause during intro or outro leaves
			// the match time unchanged.
			matchStatisticsP1.pauseTime += System.DateTime.Now - pauseStartTime;
			matchStatisticsP2.pauseTime += System.DateTime.Now - pauseStartTime;
		}
		Time.timeScale = 1f;
		
		isPaused = false;
		// The UI reappears only in the states where SetGameState would show it.
		if(PersistentData.gameState == GameState.intro || PersistentData.gameState == GameState.outro || PersistentData.gameState == GameState.playing)
			ui.transform.position = new Vector3(0, 0, 0); // show ui
	}
	
	public void TogglePause() {
		if(isPaused) {
			UnPause();
		} else Pause();
	}
	
	public static bool IsPaused() {
		return isPaused;
	}
	
	public static float GetDuelTime() {
		return duelTime;
	}
	
}
