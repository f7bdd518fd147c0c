/*
 * Talks to the stats server from an object kept across scene loads. Each public method builds a
 * form, most through CharacterForm with session, player id, level and perks, and starts Send as a
 * coroutine, which posts it to url plus a path and passes the parsed JSON reply to a callback. The
 * callbacks write into static fields of PersistentData, so callers read the results there some
 * frames later, once the reply has come. Opponents are fetched ahead by level into a static bank
 * whose state per level runs searching, then ready or notFound, then fetched.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;

// The game's client of its stats server: careers, characters, matches, leaderboards and opponents.
public class StatsSender : MonoBehaviour {

	public string url;	// the stats server

	/// <summary>
	/// Static, so both maps outlast the object and are shared by every instance; both are keyed by
	/// opponent level.
	/// </summary>
	private static Dictionary<int, OpponentFetchState> opponentFetchStates = new Dictionary<int, OpponentFetchState>();
	private static Dictionary<int, WarriorData> opponentBank = new Dictionary<int, WarriorData>();

	void Awake () {
		DontDestroyOnLoad(this);
	}

	void Start () {
		WWWForm form = new WWWForm();
		form.AddField("version", PersistentData.version);
		// Until this reply lands, forms built by CharacterForm carry whatever sessionId already
		// held.
		StartCoroutine(Send("session", form, delegate(JSONNode reply) {
			PersistentData.sessionId = reply["id"].AsInt;
		}));
	}

	private WWWForm CharacterForm () {
		WWWForm form = new WWWForm();
		form.AddField("session", PersistentData.sessionId);
		form.AddField("id", PersistentData.playerOneData.id);
		form.AddField("level", PersistentData.playerOneData.level);
		string perks = string.Empty;
		foreach(Perk perk in PersistentData.playerOneData.perks) {
			// Ids joined by commas, so perks 2, 5 and 56 give '2,5,56' and an empty perk list
			// gives an empty string.
			perks += (perks.Length > 0 ? "," : string.Empty) + perk.perkId;
		}
		form.AddField("perks", perks);
		return form;
	}

	public void SendCareerStartStats () {
		WWWForm form = CharacterForm();
		form.AddField("name", PersistentData.playerOneData.name);
		form.AddField("creator", PersistentData.playerOneData.creator);
		StartCoroutine(Send("career/start", form, delegate(JSONNode reply) {
			PersistentData.playerOneData.id = reply["id"].AsInt;
		}));
	}

	public void UpdateCharacter (int won, int glory, int experience, int perkAdded) {
		WWWForm form = CharacterForm();
		form.AddField("won", won);
		form.AddField("glory", glory);
		form.AddField("experience", experience);
		form.AddField("perkAdded", perkAdded);
		StartCoroutine(Send("character/update", form, null));
	}

	public void SendMatchEndStats (MatchStatistics player, MatchStatistics enemy) {
		WWWForm form = CharacterForm();
		form.AddField("opponent", PersistentData.playerTwoData.id);
		form.AddField("victory", player.victory);
		form.AddField("glory", player.glory);
		form.AddField("time", player.GetMatchTime());
		form.AddField("accuracy", Mathf.RoundToInt(player.GetAccuracy() * 100));
		form.AddField("damageTaken", Mathf.RoundToInt(player.damageTaken));
		// Damage the player dealt is read from the enemy's damageTaken.
		form.AddField("damageDealt", Mathf.RoundToInt(enemy.damageTaken));
		form.AddField("overturns", player.overturns);
		form.AddField("broken", player.broken);
		// On a victory the finishing move is taken from the enemy's statistics, otherwise from the
		// player's.
		form.AddField("finishingMove", player.victory == 1 ? enemy.finishingMove : player.finishingMove);
		StartCoroutine(Send("match/end", form, null));
	}

	public void SendCareerEndStats () {
		WWWForm form = CharacterForm();
		form.AddField("glory", PersistentData.playerOneData.glory);
		form.AddField("matches", PersistentData.matchCount);
		StartCoroutine(Send("career/end", form, null));
	}

	public void GetTopten () {
		StartCoroutine(Send("topten", new WWWForm(), delegate(JSONNode reply) {
			PersistentData.toptenNames = new string[reply.Count];
			PersistentData.toptenGlories = new int[reply.Count];
			for(int i = 0; i < reply.Count; i++) {
				// Each row's first entry is a name and its second the glory, converted to int.
				PersistentData.toptenNames[i] = reply[i][0];
				PersistentData.toptenGlories[i] = reply[i][1].AsInt;
			}
		}));
	}

	public void GetCareerPosition () {
		StartCoroutine(Send("career/position", CharacterForm(), delegate(JSONNode reply) {
			PersistentData.careerPosition = reply["position"].AsInt;
		}));
	}

	public void GetTopCharacters () {
		StartCoroutine(Send("topcharacters", new WWWForm(), delegate(JSONNode reply) {
			PersistentData.topCharacters = Rows(reply);
		}));
	}

	public void GetPlayerStats () {
		WWWForm form = new WWWForm();
		form.AddField("player", Kongregate.kongregate.GetUserName());
		StartCoroutine(Send("stats", form, delegate(JSONNode reply) {
			PersistentData.playerStats = Rows(reply)[0];
		}));
	}

	public void GetGeneralStats () {
		StartCoroutine(Send("stats", new WWWForm(), delegate(JSONNode reply) {
			PersistentData.generalStats = Rows(reply)[0];
		}));
	}

	public void InitializeOpponentsBanks () {
		int potentialLevel = Experience.GetPotentialLevel(PersistentData.playerOneData.experience);
		for(int i = 0; i < 3; i++) {
			// potentialLevel is 1-based, hence the - 1 for the column; a table entry of 5 gives
			// the bank key 3.
			int level = OpponentSelector.opponentLevels[i, potentialLevel - 1] - 2;
			opponentFetchStates[level] = OpponentFetchState.searching;
			WWWForm form = CharacterForm();
			form.AddField("opponentLevel", level);
			// level is declared inside the loop, so each callback captures its own copy and writes
			// to its own key.
			StartCoroutine(Send("opponent", form, delegate(JSONNode reply) {
				// A reply without a name marks the level notFound and leaves the bank as it was.
				if(reply["name"].Value.Length == 0) {
					opponentFetchStates[level] = OpponentFetchState.notFound;
					return;
				}
				WarriorData opponent = new WarriorData();
				opponent.id = reply["id"].AsInt;
				opponent.name = reply["name"];
				opponent.level = reply["level"].AsInt;
				// An empty creator leaves WarriorData's own value in place.
				if(reply["creator"].Value.Length > 0) {
					opponent.creator = reply["creator"];
				}
				string[] perkIds = reply["perks"].Value.Split(',');
				opponent.perks = new Perk[perkIds.Length];
				for(int p = 0; p < perkIds.Length; p++) {
					opponent.perks[p] = PerkFactory.GetPerk(int.Parse(perkIds[p]));
				}
				opponentBank[level] = opponent;
				opponentFetchStates[level] = OpponentFetchState.ready;
			}));
		}
	}

	public static OpponentFetchState GetOpponentFetchState (int level) {
		if(!opponentFetchStates.ContainsKey(level)) {
			return OpponentFetchState.uninitialized;
		}
		return opponentFetchStates[level];
	}

	public static WarriorData GetOpponentFromBank (int level) {
		// The opponent stays in the bank; only the state changes. The key must already be in
		// opponentBank, as after a ready state, or the indexer throws.
		opponentFetchStates[level] = OpponentFetchState.fetched;
		return opponentBank[level];
	}

	private static string[][] Rows (JSONNode reply) {
		string[][] rows = new string[reply.Count][];
		for(int i = 0; i < reply.Count; i++) {
			rows[i] = new string[reply[i].Count];
			for(int j = 0; j < reply[i].Count; j++) {
				rows[i][j] = reply[i][j];
			}
		}
		return rows;
	}

	// Posts the form to the server; a reply goes to onReply, a failure is logged and changes nothing.
	private IEnumerator Send (string path, WWWForm form, System.Action<JSONNode> onReply) {
		WWW www = new WWW(url + path, form);
		yield return www;
		if(www.error != null) {
			Debug.Log("StatsSender: " + path + " failed: " + www.error);
		}
		else if(onReply != null) {
			onReply(JSON.Parse(www.text));
		}
	}
}
