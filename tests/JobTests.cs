using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of the game, driven as a player drives it.
public class JobTests
{
	[Fact]
	public void SplashShowsLoadingThenCamp()
	{
		using Play play = new Play();
		play.Do("wait 1");
		Assert.Contains("GUITexture: logo", play.Screen);
		play.Do("wait 5.87");
		Assert.Contains("Label: Loading, please wait... 100%", play.Screen);
		play.Do("wait 0.5");
		Assert.Contains("Scene: Camp", play.Output.ToString());
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void CreditsRollAndStartGoesToCreation()
	{
		using Play play = new Play();
		play.Do("wait 7.5", "wait 14");
		Assert.Contains("GUIText: Programming: / Alan Grey", play.Screen);
		play.Do("click Start");
		Assert.Contains("Label: Create a Character", play.Screen);
		Assert.Equal(GameState.characterCreation, PersistentData.gameState);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void CharacterCreationStartsACareerOnTheServer()
	{
		using Play play = new Play();
		play.Do("wait 7.5", "click Start", "type Bo", "click Done");
		Assert.Contains("Label: Name is too short. / Missing perks.", play.Screen);
		play.Create("Bjorn", "Clan of the Elk", "Swordsman", "Christian");
		StatsServer.Character stored = Assert.Single(play.Server.Characters);
		Assert.Equal("Bjorn", stored.Name);
		Assert.Equal("1,6,56", stored.Perks);
		Assert.Equal(stored.Id, PersistentData.playerOneData.id);
		Assert.Contains("Scene: Arena", play.Output.ToString());
		Assert.Equal("Clan of the Elk", Play.Warrior("PlayerOne").GetPerks()[0].name);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void InstructionsAndBack()
	{
		using Play play = new Play();
		play.Do("wait 7.5", "click Start", "click Instructions");
		Assert.Contains("DrawTexture: instructions", play.Screen);
		play.Do("click Close");
		Assert.Contains("Label: Create a Character", play.Screen);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void LeaderboardsShowWhatTheServerWasSent()
	{
		using Play play = new Play();
		play.Do("wait 7.5", "message Kongregate OnKongregateAPILoaded 7|Erik|token", "click Start");
		play.Create("Sigurd").Fight(attack: false).Do("press Continue", "click New Character", "click Leaderboards", "wait 0.1");
		string screen = play.Screen;
		Assert.Contains("Label: 1.\nLabel: Sigurd\nLabel: Erik\nLabel: 1\nLabel: 1\nLabel: 0", screen);
		Assert.Contains("Label: Erik\nLabel: Total Careers Played: 1\nLabel: Total Matches Fought: 1\nLabel: Winning percantage: 0%", screen);
		Assert.Contains("Label: General Game Stats", screen);
		play.Do("click Close");
		Assert.Equal(GameState.characterCreation, PersistentData.gameState);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void KongregateSignInAndMatchStats()
	{
		using Play play = new Play();
		play.Do("wait 7.5", "click Start");
		Assert.Contains("Label: Guest", play.Screen);
		play.Do("message Kongregate OnKongregateAPILoaded 7|Erik|token");
		Assert.Contains("Label: Erik", play.Screen);
		Assert.Contains("ExternalCall: kongregate.services.connect();", play.Output.ToString());
		play.Create().Fight();
		Assert.Contains("ExternalCall: kongregate.stats.submit(\"careerMaxGlory 1\", " + PersistentData.playerOneData.glory + ")", play.Output.ToString());
		Assert.Contains("ExternalCall: kongregate.stats.submit(\"maxLevel 1\", 1)", play.Output.ToString());
		Assert.Equal("Erik", play.Server.Characters[0].Creator);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void DuelFromIntroToDeath()
	{
		using Play play = new Play();
		play.Create();
		Assert.Contains("Box: Match 1", play.Screen);
		Assert.Contains("Total Glory multiplyer: x1", play.Screen);
		Assert.Contains("DrawTexture: player info", play.Screen);
		play.Do("press Continue", "wait 0.2");
		Assert.Equal(GameState.playing, PersistentData.gameState);
		Assert.DoesNotContain("DrawTexture: player info", play.Screen);
		play.Do("press Show perks");
		Assert.Contains("DrawTexture: player info", play.Screen);
		play.Do("press Thrust");
		Assert.Contains("Animation: PlayerOne plays thrust", play.View);
		Assert.Contains("DrawTexture: momentum background", play.Screen);
		play.Fight();
		Assert.NotEqual(Play.Warrior("PlayerOne").IsAlive(), Play.Warrior("PlayerTwo").IsAlive());
		Assert.Equal(GameState.outro, PersistentData.gameState);
		Assert.Contains(" Wins", play.Screen);
		Assert.Contains("Sound: death", play.Output.ToString());
		Assert.True(DuelManager.matchStatisticsP1.GetAccuracy() > 0);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void PauseReturnAndQuit()
	{
		using Play play = new Play();
		play.Create().Do("press Continue", "press Back");
		Assert.Contains("Box: Paused", play.Screen);
		Assert.Equal(0, Time.timeScale);
		play.Do("click Return to Game");
		Assert.DoesNotContain("Box: Paused", play.Screen);
		Assert.Equal(1, Time.timeScale);
		play.Do("key p", "click Quit Game", "wait 0.1");
		Assert.Contains("Label: Create a Character", play.Screen);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void MatchEndRewardsAndStatistics()
	{
		using Play play = new Play();
		play.Create().Fight();
		Assert.False(Play.Warrior("PlayerTwo").IsAlive());
		int glory = PersistentData.playerOneData.glory;
		Assert.True(glory >= 100);
		Assert.Contains("Box: Glory:", play.Screen);
		Assert.Contains("REWARD: " + glory + "     CAREER TOTAL: " + glory, play.Screen);
		StatsServer.Character stored = play.Server.Characters[0];
		Assert.Equal((glory, 75, 1, 0), (stored.Glory, stored.Experience, stored.Matches, stored.Losses));
		Assert.Equal("1", Assert.Single(play.Server.Matches)["victory"]);
		play.Do("press Continue");
		Assert.Equal(GameState.selectOpponent, PersistentData.gameState);
		Assert.Equal(0, Engine.Exceptions);
	}

	// The start runs frames at the wall clock's pace, by which the game times a match.
	[Fact]
	public void MatchTimeIsTheTimeTheDuelTook()
	{
		using Play play = new Play();
		play.Create();
		Commands.RealTime = true;
		play.Do("press Continue");
		float start = Time.time;
		for (int i = 0; i < 600 && !play.Output.ToString().Contains("Time:"); i++) play.Do("wait 0.1");
		Commands.RealTime = false;
		int matchTime = int.Parse(play.Output.ToString().Split("Time:")[1].Split('\n')[0]);
		Assert.InRange(matchTime, Time.time - start - 1, Time.time - start + 1);
	}

	[Fact]
	public void LevelupPicksANewPerk()
	{
		using Play play = new Play();
		play.Create();
		PersistentData.playerOneData.experience = 290;	// an earlier win's
		play.Fight().Do("press Continue");
		Assert.Contains("Label: Level up!", play.Screen);
		Assert.Equal(2, PersistentData.playerOneData.level);
		play.Do("click Thick Skin", "click Done");
		Assert.Equal("Thick Skin", PersistentData.playerOneData.perks[3].name);
		Assert.Equal("2,7,57,9", play.Server.Characters[0].Perks);
		Assert.Equal(GameState.selectOpponent, PersistentData.gameState);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void OpponentSelectionMeetsAnEarlierCareersCharacter()
	{
		using Play play = new Play();
		play.Create("Bjorn").Fight(attack: false).Do("press Continue", "click New Character");
		play.Create("Ragnar", "Clan of the Elk", "Swordsman", "Christian").Fight().Do("press Continue", "wait 0.1");
		string screen = play.Screen;
		Assert.Contains("Label: Very Easy - Glory x2, 125 exp", screen);
		Assert.Contains("Label: Bjorn\nLabel: Medium - Glory x7.5, 200 exp", screen);
		play.Do("axis Move 1", "axis Move 0", "click Next", "wait 0.1");
		Assert.Equal("Bjorn", Play.Warrior("PlayerTwo").GetName());
		Assert.Equal(2, PersistentData.difficulty);	// the Medium shown for level 1
		Assert.Equal("Pagan", Play.Warrior("PlayerTwo").GetPerks()[2].name);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void DeathScreenShowsTheCareer()
	{
		using Play play = new Play();
		play.Create().Fight(attack: false).Do("press Continue");
		string screen = play.Screen;
		Assert.Contains("Label: Bjorn has joined the company of his ancestors", screen);
		Assert.Contains("Label: 0 Glory /  / Matches: 1 / Hits Dealt: ", screen);
		Assert.Contains("Label: Place Among Warriors: 1.", screen);
		Assert.Contains("Label: 1. Bjorn - 0 Glory", screen);
		Assert.True(play.Server.Characters[0].Finished);
		play.Do("click New Character");
		Assert.Contains("Label: Create a Character", play.Screen);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void ExitDialog()
	{
		using Play play = new Play();
		play.Do("wait 7.5", "press Back");
		Assert.Contains("Window: Flee in Shame", play.Screen);
		play.Do("click No, thanks");
		Assert.DoesNotContain("Window: Flee in Shame", play.Screen);
		play.Do("press Back", "click Yes, please");
		Assert.True(Engine.HasQuit);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void VersusGivesPlayerTwoTheKeyboard()
	{
		using Play play = new Play("Menu");
		play.Do("mouse versus up", "click Start").Create().Do("press Continue", "wait 3");
		Assert.True(Play.Warrior("PlayerTwo").GetState() == WarriorController.CharacterState.idle);
		Assert.Equal(0, DuelManager.matchStatisticsP2.attacksSlash.Sum() + DuelManager.matchStatisticsP2.attacksThrust.Sum());
		play.Do("press SlashP2");
		Assert.True(Play.Warrior("PlayerTwo").animation.IsPlaying("slash"));
		Assert.DoesNotContain("AI initialized", play.Output.ToString());
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void MenuItemsArrowsAndPerkTexts()
	{
		using Play play = new Play("Menu");
		play.Do("mouse PerkOne1 enter");
		Assert.Contains("TextMesh: An empty perk slot", play.Screen);
		play.Do("mouse PerkOne1 exit");
		Assert.DoesNotContain("TextMesh", play.Screen);
		play.Do("mouse Arrow enter", "mouse Arrow up");
		Assert.Equal("Bumped Diffuse", GameObject.Find("Arrow").renderer.material.shader.name);
		Assert.Equal(CharacterData.CharacterId.Two, GameObject.Find("CharacterOne").GetComponent<CharacterData>().id);
		play.Do("mouse characters up", "wait 3");
		Assert.True(Camera.main.transform.position.x < 415);
		play.Do("mouse single enter");
		Assert.Equal(Color.red, GameObject.Find("single").renderer.material.color);
		play.Do("mouse single up");
		Assert.Contains("Scene: Camp", play.Output.ToString());
		Assert.Equal(1, PersistentData.players);
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void ModelViewer()
	{
		using Play play = new Play("ModelViewer");
		play.Do("click Next");
		Assert.Contains("Box: Longship", play.Screen);
		play.Do("click Row");
		Assert.True(GameObject.Find("LongshipModel").animation.IsPlaying("row"));
		play.Do("click Previous", "click Thrust");
		Assert.Contains("Animation: WarriorModel plays thrust", play.View);
		play.Do("click Snow  on", "click Background color");
		Assert.Contains("Button: Snow  off", play.Screen);
		Assert.Contains("Particles: Snow emitting", play.View);
		Assert.Contains("Camera: Main Camera at (0.0, 0.0, -5.0), background RGBA(1.000, 0.000, 0.000, 1.000)", play.View);
		float angle = Camera.main.transform.eulerAngles.y;
		play.Do("axis Mouse X 100", "press Mouse Button 1", "axis Mouse Scrollwheel 1");
		Assert.NotEqual(angle, Camera.main.transform.eulerAngles.y);
		Assert.Equal(1, Vector3.Distance(Camera.main.transform.position, GameObject.Find("WarriorModel").transform.position), 3);
		Assert.Equal(0, Engine.Exceptions);
	}
}
