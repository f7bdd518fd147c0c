using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
	private static Perk[] Perks(params int[] perkIds) { return perkIds.Select(PerkFactory.GetPerk).ToArray(); }

	[Fact]
	public void ExperienceAndLevels()
	{
		Assert.Equal(200, Experience.GetExperience(2, 2));
		Assert.Equal(150, Experience.GetExperience(3, 1));
		Assert.Equal(50, Experience.GetExperience(5, -4));
		Assert.Equal(400, Experience.GetExperience(1, 3));
		// 300 experience is still level 1; one more point reaches level 2.
		Assert.Equal(1, Experience.GetPotentialLevel(300));
		Assert.Equal(2, Experience.GetPotentialLevel(301));
		// Level 5 is the top: 100000 experience stays at 5 with no level-up, and level 6 has no
		// threshold, -1.
		Assert.Equal(5, Experience.GetLevel(100000));
		Assert.True(Experience.IsLevelUp(1, 301));
		Assert.False(Experience.IsLevelUp(5, 100000));
		Assert.Equal(700, Experience.GetExpForLevel(3));
		Assert.Equal(-1, Experience.GetExpForLevel(6));
	}

	[Fact]
	public void GloryRewardsAndMultipliers()
	{
		using Play play = new Play();
		play.Create();
		Assert.Equal(1, Glory.GetOpponentMultiplyer(-10));
		Assert.Equal(5.5f, Glory.GetOpponentMultiplyer(0));
		Assert.Equal(401, Glory.GetOpponentMultiplyer(100));
		Glory.Init();
		Glory.SetReward(Reward.Victory);
		// Victory is set twice but counts once in the performance rewards below.
		Glory.SetReward(Reward.Victory);
		Glory.SetReward(Reward.Overturn);
		Assert.Equal(120, Glory.GetTotalReward(Play.Warrior("PlayerOne"), -4));
		// The same rewards times the opponent multiplier at 0: 120 × 5.5 = 660.
		Assert.Equal(660, Glory.GetTotalReward(Play.Warrior("PlayerOne"), 0));
		Assert.Equal(new[] { 1, 0, 0, 0 }, Glory.GetPerformaceRewards());
		Assert.Equal(new[] { 0, 1, 0, 0 }, Glory.GetFlairRewards());
	}

	[Fact]
	public void AiCountersTheEnemysFavouriteAttack()
	{
		using Play play = new Play();
		play.Create();
		PersistentData.difficulty = 2;	// a medium opponent's
		AIController ai = new AIController(Play.Warrior("PlayerTwo"));
		for (int i = 0; i < 6; i++) ai.RegisterMove(WarriorController.Action.thrust);
		// The method is private and found by name, so renaming it breaks this test only when it
		// runs.
		float[] multiplyers = (float[])typeof(AIController).GetMethod("getEnemyMoveMultiplyers", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ai, null);
		// charge, slash, thrust: against thrusts the slash that beats them comes first
		Assert.True(multiplyers[1] > multiplyers[2] && multiplyers[2] > multiplyers[0]);
	}

	[Fact]
	public void AttackWindowAndRange()
	{
		using Play play = new Play();
		play.Create();
		GameObject one = GameObject.Find("PlayerOne"), two = GameObject.Find("PlayerTwo");
		Assert.False(HitResolver.IsInRange(one, two));
		one.GetComponent<WarriorController>().SetReaction(WarriorController.Action.thrust);
		// Index 0 stays false; it stands for the state before any frame.
		bool[] attackTime = new bool[14];
		for (int frame = 1; frame < 14; frame++)
		{
			Engine.Frame();
			attackTime[frame] = HitResolver.IsAttackTime(one);
		}
		// thrust hits between frames 8 and 18 of its clip, played at 1.5 times 30 frames a second
		Assert.Equal(new[] { false, false, false, false, false, false, true, true, true, true, true, true }, attackTime.Take(12));
		Assert.False(attackTime[13]);
		Assert.False(HitResolver.IsInRange(one, two));
		play.Place(Scenes.SwordReach);
		Assert.True(HitResolver.IsInRange(one, two));
		one.GetComponent<WarriorController>().SetReaction(WarriorController.Action.bash);
		// The bash still reaches at ShieldReach + 0.8 but not at + 0.9.
		play.Place(Scenes.ShieldReach + 0.8f);
		Assert.True(HitResolver.IsInRange(one, two));
		play.Place(Scenes.ShieldReach + 0.9f);
		Assert.False(HitResolver.IsInRange(one, two));
	}

	[Fact]
	public void HitsMoveMomentumBreakAndKill()
	{
		using Play play = Play.Versus();
		WarriorController one = Play.Warrior("PlayerOne"), two = Play.Warrior("PlayerTwo");
		play.Place(Scenes.SwordReach);
		HitResolver.Recover(2);	// player two all but broken
		one.SetReaction(WarriorController.Action.thrust);
		play.Do("wait 0.5");
		Assert.True(two.IsBroken());
		// The break leaves momentum at its maximum, and that maximum has dropped below its initial
		// value.
		Assert.Equal(HitResolver.GetMomentumMax(), HitResolver.GetMomentum());
		Assert.True(HitResolver.GetMomentumMax() < HitResolver.GetMomentumMaxInitial());
		Assert.Contains("Sound: hit", play.Output.ToString());
		// The hit moved the warriors, so they are placed at reach again before the killing thrust.
		play.Do("wait 1").Place(Scenes.SwordReach);
		one.SetReaction(WarriorController.Action.thrust);
		play.Do("wait 0.5");
		Assert.False(two.IsAlive());
		Assert.Equal(3, DuelManager.matchStatisticsP2.finishingMove);
	}

	[Fact]
	public void ProtectedAttacksDoNotHit()
	{
		using Play play = Play.Versus();
		WarriorController one = Play.Warrior("PlayerOne"), two = Play.Warrior("PlayerTwo");
		play.Place(Scenes.SwordReach);
		one.SetReaction(WarriorController.Action.thrust);
		two.SetReaction(WarriorController.Action.slash);
		play.Do("wait 0.45");
		// the slash protects player two from the thrust, and lands on player one
		Assert.Equal(0, DuelManager.matchStatisticsP2.damageTaken);
		Assert.True(HitResolver.GetMomentum() < 0);
	}

	[Fact]
	public void OverturnWhenLosing()
	{
		using Play play = Play.Versus("Clan of the Eagle");
		WarriorController one = Play.Warrior("PlayerOne"), two = Play.Warrior("PlayerTwo");
		play.Place(3.8f);
		HitResolver.Recover(1);
		one.SetReaction(WarriorController.Action.charge);
		two.SetReaction(WarriorController.Action.slash);
		play.Do("wait 0.7");
		Assert.Equal(1, DuelManager.matchStatisticsP1.overturns);
		Assert.Contains("TextMesh: Overturn!", play.Screen);
		Assert.True(HitResolver.GetMomentum() > -5);
	}

	// Player one's perk manager with these perks against an enemy with those, one frame into the intro.
	private static PerkManager Against(int[] own, int[] enemy)
	{
		WarriorController one = Play.Warrior("PlayerOne"), two = Play.Warrior("PlayerTwo");
		// Both warriors get their data before the bonuses are initialised from them.
		one.SetWarriorData(new WarriorData { name = "Bjorn", perks = Perks(own) });
		two.SetWarriorData(new WarriorData { name = "Ragnar", perks = Perks(enemy) });
		PerkManager manager = one.GetComponent<PerkManager>();
		manager.InitializeBonuses(one, two);
		Engine.Frame();
		return manager;
	}

	[Fact]
	public void PerkConditionsAtStart()
	{
		using Play play = new Play();
		play.Create();
		Bonuses bonuses = Against(new[] { 2, 5, 57 }, new[] { 2, 5, 56 }).GetBonuses();
		Assert.Equal((6.5f, 2f), (bonuses.damage, bonuses.defense));	// bear against bear, pagan against christian
		bonuses = Against(new[] { 2, 5, 57 }, new[] { 1, 5, 57 }).GetBonuses();
		Assert.Equal((6f, 1f), (bonuses.damage, bonuses.defense));
		bonuses = Against(new[] { 3, 5, 56 }, new[] { 1, 5, 57 }).GetBonuses();
		Assert.Equal((1.5f, 1.5f), (bonuses.dominance, bonuses.defense));	// eagle against another clan, christian against pagan
		Assert.Equal(1f, Against(new[] { 3, 5, 56 }, new[] { 4, 5, 56 }).GetBonuses().dominance);	// the clanless are no clan
	}

	[Fact]
	public void PerkEffectsAtStart()
	{
		using Play play = new Play();
		play.Create();
		// A fixed random glory bonus keeps the glory figure below the same on every run.
		PersistentData.randomGloryBonus = 0.3f;
		PerkManager manager = Against(new[] { 1, 5, 57, 13, 17, 18, 14, 15 }, new[] { 1, 5, 57 });
		Assert.Equal(0.55f, manager.GetBonuses().glory, 3);
		Assert.Equal(1.1f, manager.GetBonuses().speed, 3);
		Assert.Equal(4, manager.GetRecoveryTime());
		Assert.Equal((1f, 1f), (manager.GetVsOverturn(), manager.GetOverturnBonus()));
	}

	[Fact]
	public void PerkConditionsDuringTheDuel()
	{
		using Play play = new Play();
		play.Create();
		PerkManager manager = Against(new[] { 1, 5, 57, 19, 20, 16, 21, 22 }, new[] { 1, 5, 57 });
		Bonuses bonuses = manager.GetBonuses();
		Assert.Equal((5f, 2f, 1f, 1.3f), (bonuses.damage, bonuses.defense, bonuses.dominance, bonuses.speed), new Close());	// even, early
		HitResolver.Recover(2);
		play.Do("wait 15");
		bonuses = manager.GetBonuses();
		Assert.Equal((5f, 1f, 2f, 1.1f), (bonuses.damage, bonuses.defense, bonuses.dominance, bonuses.speed), new Close());	// winning, late
		HitResolver.Recover(1);
		Play.Warrior("PlayerOne").SetReaction(WarriorController.Action.charge);
		Play.Warrior("PlayerOne").SetBroken(true);
		play.Do("wait 0.1");
		bonuses = manager.GetBonuses();
		Assert.Equal((8f, 3f), (bonuses.damage, bonuses.defense));	// losing, charging, broken
	}

	/// <summary>
	/// Close if the four differences add up to under 0.001. Every tuple hashes to 0, so equality
	/// alone decides, as approximate equality cannot be hashed consistently.
	/// </summary>
	private class Close : System.Collections.Generic.IEqualityComparer<(float, float, float, float)>
	{
		public bool Equals((float, float, float, float) a, (float, float, float, float) b)
		{
			return Math.Abs(a.Item1 - b.Item1) + Math.Abs(a.Item2 - b.Item2) + Math.Abs(a.Item3 - b.Item3) + Math.Abs(a.Item4 - b.Item4) < 0.001;
		}
		public int GetHashCode((float, float, float, float) a) { return 0; }
	}

	[Fact]
	public void CharacterNameChecks()
	{
		using Play play = new Play();
		play.Do("wait 7.5", "click Start");
		// No perks are chosen, so each name error shows together with the missing perks.
		foreach ((string name, string error) in new[] { ("Bj=rn", "Invalid character in name."), ("No Name", "Missing name."), ("Bjo", "Name is too short.") })
		{
			play.Do("type " + name, "click Done");
			Assert.Contains("Label: " + error + " / Missing perks.", play.Screen);
		}
		Assert.Equal(GameState.characterCreation, PersistentData.gameState);
	}

	[Fact]
	public void RandomPerksFollowSlotsGroupsAndPreconditions()
	{
		// A count below three still yields three slots, all empty.
		Assert.Equal(new[] { 0, 0, 0 }, PerkFactory.GetRandomPerks(-4).Select(p => p.perkId));
		Perk[] perks = PerkFactory.GetRandomPerks(2);
		Assert.Contains(perks[0].perkId, PerkFactory.perkGroups[0]);
		Assert.Contains(perks[1].perkId, PerkFactory.perkGroups[1]);
		Assert.Equal(0, perks[2].perkId);
		// The draw is random, so its rules are checked on 30 draws.
		for (int i = 0; i < 30; i++)
		{
			perks = PerkFactory.GetRandomPerks(12);
			Assert.Equal(12, perks.Length);
			Assert.Contains(perks[2].perkId, PerkFactory.perkGroups[2]);
			Assert.Equal(12, perks.Select(p => p.perkId).Distinct().Count());
			Assert.All(perks, p => Assert.All(p.preconditions, pre => Assert.Contains(pre, perks.Select(q => q.perkId))));
			// No perk shares its group with another chosen perk.
			Assert.All(perks, p => Assert.False(PerkFactory.HasPerkInGroup(p.perkId, p.perkGroup, perks)));
		}
		Assert.True(PerkFactory.HasPerkInGroup(16, 1, Perks(1, 5, 57, 19)));
		Assert.False(PerkFactory.HasPerkInGroup(9, 0, Perks(10)));
		Assert.Empty(PerkFactory.GetPerk(0).effectTypes);
		Assert.Equal(0, PerkFactory.GetPerk("null").perkId);
		Assert.True(PerkFactory.GetPerk(17).effectStrengths[0] < 0);
		Perk[] all = Enumerable.Range(0, 60).Select(PerkFactory.GetPerk).ToArray();
		Assert.All(Enum.GetValues<Perk.EffectType>(), type => Assert.Contains(all, p => p.effectTypes.Contains(type)));
		Assert.All(Enum.GetValues<Perk.ConditionType>().Except(new[] { Perk.ConditionType.vs_charge, Perk.ConditionType.vs_slash, Perk.ConditionType.vs_thrust }), condition => Assert.Contains(all, p => p.conditions.Contains(condition)));
	}

	/// <summary>
	/// Blocks until the reply; a status outside 2xx throws, so a failed setup fails the test.
	/// </summary>
	private static void Post(Play play, string path, string form)
	{
		using HttpClient client = new HttpClient();
		client.PostAsync(play.Server.Url + path, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.EnsureSuccessStatusCode();
	}

	[Fact]
	public void StatsSenderReadsTheServersReplies()
	{
		using Play play = new Play();
		// Two finished careers: Astrid, id 1, with 500 glory, and Gunnar, id 2, with 900.
		Post(play, "career/start", "name=Astrid&creator=Erik&level=3&perks=1,5,57");
		Post(play, "career/end", "id=1&glory=500");
		Post(play, "career/start", "name=Gunnar&level=2&perks=2,6,56");
		Post(play, "character/update", "id=2&level=2&perks=2,6,56&won=0&glory=900&experience=75&perkAdded=0");
		Post(play, "career/end", "id=2&glory=900");
		PersistentData.playerOneData = new WarriorData { id = 1, perks = Perks(1, 5, 57) };
		StatsSender statsSender = GameObject.Find("StatsSender").GetComponent<StatsSender>();
		statsSender.GetTopten();
		statsSender.GetCareerPosition();
		statsSender.GetTopCharacters();
		statsSender.GetGeneralStats();
		// The replies are read only as the game runs, so a little game time passes before the
		// checks.
		play.Do("wait 0.1");
		// Ordered by glory, highest first, so Astrid's career, id 1, ranks second.
		Assert.Equal(new[] { "Gunnar", "Astrid" }, PersistentData.toptenNames);
		Assert.Equal(new[] { 900, 500 }, PersistentData.toptenGlories);
		Assert.Equal(2, PersistentData.careerPosition);
		// Gunnar was started without a creator, which comes back empty.
		Assert.Equal(new[] { "Gunnar", "", "2", "1", "900" }, PersistentData.topCharacters[0]);
		// 1400 is the glory of both careers, 500 + 900.
		Assert.Equal(new[] { "1", "1400", "2", "1" }, PersistentData.generalStats);
	}

	[Fact]
	public void FailedRequestsAreLoggedAndChangeNothing()
	{
		// A disposed server, so every request fails.
		StatsServer.Server gone = new StatsServer.Server();
		gone.Dispose();
		using Play play = new Play(server: gone);
		play.Do("wait 7.5", "click Start");
		Assert.Contains("Log: StatsSender: session failed: ", play.Output.ToString());
		Assert.Equal(-1, PersistentData.sessionId);
		Assert.Contains("Label: Contacting server", play.Screen);
		play.Create();
		// Creation still reaches the arena, but the character gets no id from the server.
		Assert.Equal(0, PersistentData.playerOneData.id);
		Assert.Contains("Scene: Arena", play.Output.ToString());
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void MatchAndCareerStatistics()
	{
		MatchStatistics player = new MatchStatistics(), enemy = new MatchStatistics();
		Assert.Equal(0, player.GetAccuracy());
		player.attacksSlash[1] = 3;
		player.attacksCharge[0] = 1;
		player.hitsSlash[1] = 2;
		player.hitsCharge[0] = 1;
		player.startTime = new DateTime(2011, 2, 13);
		player.endTime = player.startTime.AddSeconds(40);
		player.pauseTime = TimeSpan.FromSeconds(10);
		enemy.hitsThrust[2] = 2;
		enemy.damageTaken = 12;
		// 3 hits from 4 attacks.
		Assert.Equal(0.75f, player.GetAccuracy());
		// 40 seconds from start to end, less 10 paused.
		Assert.Equal(30, player.GetMatchTime());
		// This test builds no Play, so Glory is reset here rather than left as an earlier test set
		// it.
		Glory.Init();
		Glory.SetReward(Reward.Victory);
		Glory.SetReward(Reward.BackAndForth);
		CareerStatistics career = new CareerStatistics();
		career.AddMatchStats(player, enemy);
		career.AddMatchStats(player, enemy);
		// Each figure is one match doubled: 3 hits, the enemy's 2 hits, 12 damage and 30 seconds.
		Assert.Equal((6, 4, 24f, 60f), (career.GetHitsDealt(), career.hitSelfTotal, career.damageDealt, career.gameTime));
		// Victory and BackAndForth, each counted in both matches.
		Assert.Equal((2, 2), (career.perfRewards[0], career.dramaRewards[3]));
		// 6 hits from 8 attacks.
		Assert.Equal(0.75f, career.GetAccuracy());
	}
}
