using System.Linq;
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
		Assert.Equal(1, Experience.GetPotentialLevel(300));
		Assert.Equal(2, Experience.GetPotentialLevel(301));
		Assert.Equal(5, Experience.GetLevel(100000));
		Assert.True(Experience.IsLevelUp(1, 301));
		Assert.False(Experience.IsLevelUp(5, 100000));
		Assert.Equal(900, Experience.GetExpForLevel(3));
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
		Glory.SetReward(Reward.Victory);
		Glory.SetReward(Reward.Overturn);
		Assert.Equal(120, Glory.GetTotalReward(Play.Warrior("PlayerOne"), -4));
		Assert.Equal(660, Glory.GetTotalReward(Play.Warrior("PlayerOne"), 0));
		Assert.Equal(new[] { 1, 0, 0, 0 }, Glory.GetPerformaceRewards());
		Assert.Equal(new[] { 0, 1, 0, 0 }, Glory.GetFlairRewards());
	}

	[Fact]
	public void AttackWindowAndRange()
	{
		using Play play = new Play();
		play.Create();
		GameObject one = GameObject.Find("PlayerOne"), two = GameObject.Find("PlayerTwo");
		Assert.False(HitResolver.IsInRange(one, two));
		one.GetComponent<WarriorController>().SetReaction(WarriorController.Action.thrust);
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
		Assert.Equal(HitResolver.GetMomentumMax(), HitResolver.GetMomentum());
		Assert.True(HitResolver.GetMomentumMax() < HitResolver.GetMomentumMaxInitial());
		Assert.Contains("Sound: hit", play.Output.ToString());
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
}
