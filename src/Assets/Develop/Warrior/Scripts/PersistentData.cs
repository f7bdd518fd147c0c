/*
 * Holds match and career state in static fields so it lasts across scene loads, and Awake keeps
 * the component itself alive with DontDestroyOnLoad and sets isLoaded. InitCareer starts a new
 * career for the given warrior against a generated opponent. It resets the ranking, statistics,
 * difficulty and match counter.
 */
using UnityEngine;

public class PersistentData : MonoBehaviour {

	public const string version = "beta.2011-02-13";
	public const string leaderboardVersion = "4";

	public static int players = 1;
	public static int matchCount = 0;
	public static int matchCountTotal = 0;
	public static GameState gameState = GameState.credits;
	public static int difficulty = 0;

	public static int sessionId = -1;

	public static WarriorData playerOneData;
	public static WarriorData playerTwoData;

	public static string[] toptenNames = new string[0];
	public static int[] toptenGlories = new int[0];
	public static int careerPosition = -1;

	public static string[][] topCharacters;
	public static string[][] topPlayers;

	public static string[] playerStats;  // Statistics
	public static string[] generalStats;
	public static CareerStatistics careerStats;

	public static bool isLoaded = false;

	// Affects perk => glory conversion
	public static float randomGloryBonus = 0f;

	void Awake () {
		DontDestroyOnLoad(this);
		isLoaded = true;
	}
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

	public static void InitCareer(WarriorData player)
	{
		playerOneData = player;

		// The opponent is a placeholder at level -4 whose perks are drawn at random for that
		// level, and its id of -1 sets it apart from stored warriors.
		playerTwoData = new WarriorData();
		playerTwoData.name = "Faceless Enemy";
		playerTwoData.level = -4;
		playerTwoData.perks = PerkFactory.GetRandomPerks(playerTwoData.level);
		playerTwoData.id = -1;

		difficulty = 1;
		toptenNames = new string[0];
		toptenGlories = new int[0];
		careerPosition = -1;
		careerStats = new CareerStatistics();

		matchCount = 0;
	}

}
