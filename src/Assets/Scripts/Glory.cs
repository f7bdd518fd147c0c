/*
 * Keeps per-round glory rewards in static flags: SetReward marks one of eight fixed rewards as
 * earned, and Init clears them all. The earned rewards' fixed amounts are summed, then scaled by a
 * multiplier built from the opponent's level and the player's glory bonus. During the intro state
 * OnGUI shows that multiplier and the career total. During the outro state it slides in a
 * breakdown box, and hovering a line lists the rewards earned. Because the flags are static, every
 * instance and caller shares them, and they persist until Init runs.
 */
using UnityEngine;
public class Glory : MonoBehaviour {
	
	public GUISkin guiSkin;
	
	public WarriorController player;
	public WarriorController opponent;

	private float screenCenter;

	/// <summary>
	/// Static and reset in Start; each outro frame moves it toward gloryBoxTargetX, which slides
	/// the box in from off-screen left.
	/// </summary>
	private static float gloryBoxX = -300f;
	private static float gloryBoxTargetX = 0;
	private static float gloryBoxTargetY = 360f;
	private static float gloryBoxSpeed = 200f;
	
	public Texture infoSymbol;
	
	// performance rewards: Victory, Flawless, Quick, Accuracy
	private static int[] performanceRewardAmounts = new int[]{100, 50, 20, 20};	// warning: must match the order of the titles and Enums
	public static string[] performanceRewardTitles = new string[]{"Victory", "Flawless", "Quick", "Accuracy"};
	public static string[] performanceRewardDescriptions = new string[]{"Win the round\n(100)", "Take no damage in a round\n(50)", "Win the round in under 15 seconds\n(20)", "Hit with almost every strike\n(20)"}; 
	/// <summary>
	/// Index i is true once performance reward i has been earned. It is read by the sums, the
	/// tooltip and the int export.
	/// </summary>
	private static bool[] performanceRewardGiven = new bool[4];

	// flair rewards: Recovered, Overturn, Battle, Back and Forth
	private static int[] flairRewardAmounts = new int[]{25, 20, 25, 40};	// warning: must match the order of the titles and Enums	
	public static string[] flairRewardTitles = new string[]{"Recovered from Broken", "Overturn", "Battle!", "Back and Forth"}; 
	private static bool[] flairRewardGiven = new bool[4];
	public static string[] flairRewardDescriptions = new string[]{"Recover from broken state at least\nonce in the round\n(25)", "Overturn at least once in the round\n(20)", "Fought 'till could barely stand\n(25)", 
		"Both warriors have had their\ndefenses broken at least thrice\n(40)"}; 
	
	// rewarded opponent levels
	private static float[] opponentLevelRewards = new float[]{0f, 0.5f, 1f, 3f, 4.5f, 6.5f, 10f, 15f, 22f, 34f, 50f, 80f, 120f, 180f, 275f, 400f};

													// -4  -3 -2 -1 opp = player, 1, 2, 3, 4....

	void Start () {
		gloryBoxX = - 300;
	}
	
	void Update() {
		screenCenter = Screen.width/2;
	}

	void OnGUI() {
		
		GUI.skin = guiSkin;
		
		GUI.color = Color.white;
		GUI.backgroundColor = Color.white;
		GUI.contentColor = Color.red;
		
		if(PersistentData.gameState == GameState.intro) {
			
			GUI.BeginGroup(new Rect(screenCenter - 160, Screen.height - 200, 320, 150)); 
			
			// Opponent, perks and total multipliers are computed by the same static methods the
			// outro reward uses, so the preview matches the final scaling.
			string message = "Base: 1.0" + "\nOpponent: x" + GetOpponentMultiplyer(opponent.GetLevel()) + "\nPerks: x" + GetPerksMultiplyer(player) + "\nTotal Glory multiplyer: x" + GetMultiplyer(player, opponent.GetLevel()) + "\n\n         CAREER GLORY TOTAL: " + PersistentData.playerOneData.glory;
			
			GUI.Box(new Rect(0, 0, 320, 150), "Match " + PersistentData.matchCount);
			GUI.Label(new Rect(7, 25, 306, 135), message);
			
			GUI.EndGroup();
			
		} else if(PersistentData.gameState == GameState.outro) {
			
			GUI.BeginGroup(new Rect(gloryBoxX, gloryBoxTargetY, 320, 150)); 
			
			// Starting at -300 and moving 200 per second, the box reaches 0 after about 1.5
			// seconds; the next line clamps any overshoot from a large frame time.
			if(gloryBoxX < gloryBoxTargetX) gloryBoxX += gloryBoxSpeed * Time.deltaTime;
			if(gloryBoxX > gloryBoxTargetX) gloryBoxX = gloryBoxTargetX;
			
			GUI.Box(new Rect(0,0,320,150), "Glory:");	
			
			// labels
			string message = "Performance: " + GetPerformanceReward();
			// The GUIContent tooltip text is what GUI.tooltip reports while the pointer is over
			// this label.
			GUIContent labelContent = new GUIContent(message, GetPerformanceTooltip());
			GUI.Label(new Rect(7,25,276,20), labelContent);
			// The info icon is shown only when at least one reward in that group was earned, since
			// otherwise the tooltip would be empty.
			if(GetPerformanceReward() > 0) {
				labelContent = new GUIContent(infoSymbol, GetPerformanceTooltip());
				GUI.Label(new Rect(286,25,20,20), labelContent);
			}		
			
			message = "Drama: " + GetFlairReward();
			labelContent = new GUIContent(message, GetFlairTooltip());
			GUI.Label(new Rect(7,45,276,20), labelContent);
			if(GetFlairReward() > 0) {
				labelContent = new GUIContent(infoSymbol, GetFlairTooltip());
				GUI.Label(new Rect(286,45,20,20), labelContent);
			}
			
		
			message = "Subtotal: " + (GetPerformanceReward() + GetFlairReward()) + "\nMultiplyer: x" + GetMultiplyer(player, opponent.GetLevel()) + "\n\nREWARD: " + GetTotalReward(player, opponent.GetLevel()) + "     CAREER TOTAL: " + PersistentData.playerOneData.glory;
			
			GUI.Label(new Rect(7,65,306,95), message);
			
			GUI.EndGroup();
			
			// GUI.tooltip is empty unless a control carrying a tooltip is hovered. The box is
			// drawn after EndGroup, so its coordinates are screen coordinates, not group ones.
			if(GUI.tooltip.Length > 0) {
				GUI.Box(new Rect (330, 360, 320, 150), GUI.tooltip);
				
			}
			
			
		} // outro end
		
	}

	private string GetPerformanceTooltip() {
		string message = string.Empty;

		// Loops over the amounts array's length and indexes the flags and titles by the same i,
		// which relies on all three arrays sharing length and order.
		for(int i = 0; i < performanceRewardAmounts.Length; i++) {
			if(performanceRewardGiven[i]) {
				message += performanceRewardTitles[i] + " (" + performanceRewardAmounts[i] + ")\n";
			}
		}
		return message;
	}

	private string GetFlairTooltip() {
		string message = string.Empty;

		for(int i = 0; i < flairRewardAmounts.Length; i++) {
			if(flairRewardGiven[i]) {
				message += flairRewardTitles[i] + " (" + flairRewardAmounts[i] + ")\n";
			}
		}
		return message;
	}


	/// <summary>
	/// Swaps in fresh all-false arrays. Because the flags are static, rewards from the previous
	/// round stay counted until this is called.
	/// </summary>
	public static void Init() {
		performanceRewardGiven = new bool[4];
		flairRewardGiven = new bool[4];
	}
	// ## Calculation methods
	
	private static float GetMultiplyer(WarriorController warrior, int opponentLevel) {		// useful for debugging window etc
		// Product of three factors. For example, opponent level 0 gives 5.5, the match factor
		// gives 1 and a glory bonus of 0.2 gives 1.2, so the multiplier is 6.6.
		float multiplyer = 1f;
		multiplyer *= GetOpponentMultiplyer(opponentLevel);
		multiplyer *= GetMatchMultiplyer();
		multiplyer *= GetPerksMultiplyer(warrior);
		return multiplyer;
	}
	
	public static float GetOpponentMultiplyer(int opponentLevel) {
		// Levels below -4 clamp to index 0 (factor 1), and levels above 11 clamp to the last entry
		// (factor 401). Level -2 maps to index 2, giving 1 + 1 = 2.
		opponentLevel += 4;	// negative values handling
		if(opponentLevel < 0) opponentLevel = 0;
		else if(opponentLevel >= opponentLevelRewards.Length) opponentLevel = opponentLevelRewards.Length -1;
		return (1 + opponentLevelRewards[opponentLevel]);
	}
	
	private static float GetMatchMultiplyer() {
		return 1f;
	}
	
	private static float GetPerksMultiplyer(WarriorController warrior) {	
		return (1 + warrior.GetBonuses().glory);
	}
	
	private static int GetPerformanceReward() {		// summed glory reward from performance
		int performanceReward = 0;
		for(int i = 0; i < performanceRewardAmounts.Length; i ++) {
			if(performanceRewardGiven[i]) {
				performanceReward += performanceRewardAmounts[i];
			}
		}
		return performanceReward;
	}
	
	private static int GetFlairReward() {		// summed glory reward from flair
		int flairReward = 0;
		for(int i = 0; i < flairRewardAmounts.Length; i ++) {
			if(flairRewardGiven[i]) {
				flairReward += flairRewardAmounts[i];
			}
		}
		return flairReward;
	}
	
	public static int GetTotalReward(WarriorController warrior, int opponentLevel) {	// note: gets the current reward but doesn't update it
		// The cast truncates rather than rounds. For example, Victory + Flawless + Battle = 175,
		// times 5.5 is 962.5, which gives 962.
		return (int)((GetPerformanceReward() + GetFlairReward()) * GetMultiplyer(warrior, opponentLevel));		// KONGREGATE-API: used for the submit
	}
	
	// ## Score injection & retrieval methods

	public static void SetReward(Reward reward) {
		// Flags are only ever set true here, so reporting the same reward twice has no extra
		// effect; enum values outside these cases fall to default and change nothing.
		print("Reward: " + reward);
		switch (reward) {
			case Reward.Victory:
				performanceRewardGiven[0] = true;
				break;
			case Reward.Flawless:
				performanceRewardGiven[1] = true;
				break;
			case Reward.Quick:
				performanceRewardGiven[2] = true;
				break;
			case Reward.Accuracy:
				performanceRewardGiven[3] = true;
				break;
			case Reward.Recovered:
				flairRewardGiven[0] = true;
				break;
			case Reward.Overturn:
				flairRewardGiven[1] = true;
				break;
			case Reward.Battle:
				flairRewardGiven[2] = true;
				break;
			case Reward.BackAndForth:
				flairRewardGiven[3] = true;
				break;
			default:
				break;
		}
	}
	
	// for kongregate interaction
	
	public static int[] GetPerformaceRewards() {		// KONGREGATE-API
		
		// Builds a new array where each slot is 1 if that reward was earned and 0 if not, with the
		// same index order as the titles.
		int[] rewards = new int[performanceRewardGiven.Length];
		for(int i = 0; i < performanceRewardGiven.Length; i ++) {
			if(performanceRewardGiven[i]) {
				rewards[i] ++;						// can't use true and false in kongregate api, so converting to ints here
			}
		}
		return rewards;

	}

	public static int[] GetFlairRewards() {			// KONGREGATE-API
		
		int[] rewards = new int[flairRewardGiven.Length];
		
		for(int i = 0; i < flairRewardGiven.Length; i ++) {
			if(flairRewardGiven[i]) {
				rewards[i] ++;						// can't use true and false in kongregate api, so converting to ints here
			}
			
		}
		return rewards;

	}

}
