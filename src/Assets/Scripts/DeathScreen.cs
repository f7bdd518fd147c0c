/*
 * Draws the end-of-career summary while the game state is dead: player one's name, glory and
 * career statistics, a top-five list, the perks held, and performance and drama reward counts with
 * hover descriptions. Values are read from PersistentData and Glory, and the only thing written is
 * gameState, which the New Character and Credits buttons set. Update refreshes screenCenter each
 * frame, and OnGUI lays out the horizontally centred blocks from it.
 */
using UnityEngine;

public class DeathScreen : MonoBehaviour {

	public GUISkin guiSkin;
	
	public Texture background;
	public Texture perkBackground;
		
    /// <summary>
    /// Half the screen width, worked out with integer division before it is stored, so a 1025-pixel
    /// screen gives 512.
    /// </summary>
    private float screenCenter;
	
	void Start () 
    {
    
	}
	
	void Update () 
    {
        screenCenter = Screen.width / 2;
    
	}
	
	void OnGUI()
    {
        if(PersistentData.gameState == GameState.dead)
        {
			GUI.skin = guiSkin;
			GUI.color = Color.white;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), background);
			
            GUI.backgroundColor = Color.white;
            GUI.contentColor = Color.red;
            
			// customStyles[1] requires the skin to define at least two custom styles.
			GUI.Label(new Rect(screenCenter - 350, 10, 700, 30), PersistentData.playerOneData.name + " has joined the company of his ancestors", guiSkin.customStyles[1]);
			GUI.Label(new Rect(screenCenter - 90, 110, 340, 240), PersistentData.playerOneData.name);
			GUI.contentColor = Color.white;
			string statString = string.Empty;
            statString += PersistentData.playerOneData.glory + " Glory\n\n";
            statString += "Matches: " + PersistentData.matchCount + "\n";
            statString += "Hits Dealt: " + PersistentData.careerStats.GetHitsDealt() + "\n";
            statString += "Hits Taken: " + PersistentData.careerStats.hitSelfTotal + "\n";
            statString += "Overturns: " + PersistentData.careerStats.overturns + "\n";
            statString += "Broken: " + PersistentData.careerStats.broken + "\n";
			statString += "Average Match Length: " + (int)System.Math.Round(PersistentData.careerStats.gameTime / PersistentData.matchCount) + "s\n";
			
			GUI.Label(new Rect(screenCenter - 90, 140, 320, 270), statString);
			
			if(PersistentData.careerPosition > 0)
				GUI.Label(new Rect(screenCenter - 90, 295, 320, 20), "Place Among Warriors: " + PersistentData.careerPosition + ".");
			
			GUI.contentColor = Color.red;
			GUI.Label(new Rect(screenCenter - 90, 335, 160, 140), "Top Careers:");
			
			// At most five entries are listed even when more names exist; toptenGlories is indexed
			// by the same i, so it must be at least as long as the names shown.
			if(PersistentData.toptenNames.Length > 0)
			{
				string toptenList = string.Empty;
				for(int i = 0; i < 5; i++)
				{
					if(i < PersistentData.toptenNames.Length)
						toptenList += (i+1) + ". " + PersistentData.toptenNames[i] + " - " + PersistentData.toptenGlories[i] + " Glory\n";
				}
				
				GUI.contentColor = Color.white;
				GUI.Label(new Rect(screenCenter - 100, 360, 200, 100), toptenList);
			}
			
			// The group height grows by 50 pixels per perk slot; with five slots it is 85 + 250 =
			// 335.
			GUI.BeginGroup(new Rect(screenCenter + 120 , 100, 320, 85 + PersistentData.playerOneData.perks.Length * 50));
			GUI.contentColor = Color.red;
			GUI.Label(new Rect(150, 10, 50, 20), "Level " + PersistentData.playerOneData.level);
			GUI.contentColor = Color.black;
			
			for(int i = 0; i < PersistentData.playerOneData.perks.Length; i++)
			{
				// Slots with perkId 0 or below are skipped but keep their position, because the y
				// offset uses i, so empty slots leave gaps.
				if(PersistentData.playerOneData.perks[i].perkId > 0)
				{
					GUI.DrawTexture(new Rect(0,37 + (50 * i), 211,46), perkBackground);
					GUI.Label(new Rect(7,40 + (50 * i), 205,20), PersistentData.playerOneData.perks[i].name);
					GUI.Label(new Rect(7,56 + (50 * i), 205,20), PersistentData.playerOneData.perks[i].description);
				}
			}
			GUI.EndGroup();
			
			GUI.BeginGroup(new Rect(40, 100, 320, 240));
			GUI.contentColor = Color.red;
			
			string perfData = string.Empty;
			
			
			GUI.Label(new Rect(10, 10, 200, 20), "Performance Rewards:");
			GUI.contentColor = Color.white;
			
			
			// Reward titles, descriptions and counts are read at indices 0 to 3, so each of these
			// arrays needs at least four entries.
			perfData = Glory.performanceRewardTitles[0] + ": " +PersistentData.careerStats.perfRewards[0];
			string desc = Glory.performanceRewardDescriptions[0];
			// The description goes in as tooltip text; hovering the label sets GUI.tooltip, which
			// is drawn in the box after the group closes.
			GUIContent content = new GUIContent(perfData, desc);
			GUI.Label(new Rect(10, 30, 180, 20), content);
			
			perfData = Glory.performanceRewardTitles[1] + ": " + PersistentData.careerStats.perfRewards[1];
			desc = Glory.performanceRewardDescriptions[1];
			content = new GUIContent(perfData, desc);
			GUI.Label(new Rect(10, 50, 180, 20), content);
			
			
			perfData = Glory.performanceRewardTitles[2] + ": " + PersistentData.careerStats.perfRewards[2];
			desc = Glory.performanceRewardDescriptions[2];
			content = new GUIContent(perfData, desc);
			GUI.Label(new Rect(10, 70, 180, 20), content);
			
			perfData = Glory.performanceRewardTitles[3] + ": " + PersistentData.careerStats.perfRewards[3];
			desc = Glory.performanceRewardDescriptions[3];
			content = new GUIContent(perfData, desc);
			GUI.Label(new Rect(10, 90, 180, 20), content);
			
			
			GUI.contentColor = Color.red;
			GUI.Label(new Rect(10, 110, 200, 20), "Drama Rewards:");
			GUI.contentColor = Color.white;
			
			
			// Drama counts pair with Glory's flair titles and descriptions at the same index.
			perfData = Glory.flairRewardTitles[0] + ": " + PersistentData.careerStats.dramaRewards[0];
			desc = Glory.flairRewardDescriptions[0];
			content = new GUIContent(perfData, desc);
			GUI.Label(new Rect(10, 130, 180, 20), content);
			
			perfData = Glory.flairRewardTitles[1] + ": " +PersistentData.careerStats.dramaRewards[1];
			desc = Glory.flairRewardDescriptions[1];
			content = new GUIContent(perfData, desc);
			GUI.Label(new Rect(10, 150, 180, 20), content);
			
			perfData = Glory.flairRewardTitles[2]+ ": " + PersistentData.careerStats.dramaRewards[2];
			desc = Glory.flairRewardDescriptions[2];
			content = new GUIContent(perfData, desc);
			GUI.Label(new Rect(10, 170, 180, 20), content);
			
			perfData = Glory.flairRewardTitles[3] + ": " + PersistentData.careerStats.dramaRewards[3];
			desc = Glory.flairRewardDescriptions[3];
			content = new GUIContent(perfData, desc);
			GUI.Label(new Rect(10, 190, 180, 20), content);
						
			GUI.EndGroup();
			// GUI.tooltip is empty unless the mouse is over a control with tooltip text, so the
			// box only appears while hovering.
			if(GUI.tooltip.Length > 0)
			{
				GUI.contentColor = Color.black;
				GUI.Box(new Rect(35, 340, 220, 60), GUI.tooltip);
			}
			
			GUI.contentColor = Color.red;
			if(GUI.Button(new Rect(screenCenter - 80, 530, 160, 40), "New Character"))
			{
				PersistentData.gameState = GameState.characterCreation;
			}
			
			
			GUI.contentColor = Color.black;
			if(GUI.Button(new Rect(Screen.width - 100, Screen.height -40, 80, 20), "Credits"))
			{
				// Setting credits hands the screen to CreditsScreen, whose Update and OnGUI act
				// only while this state holds.
				PersistentData.gameState = GameState.credits;
			}
		}
	}
}
