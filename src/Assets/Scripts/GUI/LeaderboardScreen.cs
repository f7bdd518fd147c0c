/*
 * Draws a leaderboard screen with Unity's immediate-mode GUI, but only while the shared
 * PersistentData game state is leaderboard. On each GUI pass it reads three sets of values from
 * PersistentData: up to ten top-character rows, the signed-in Kongregate player's stats, and
 * game-wide stats. From the two stats sets it works out a win percentage and an average glory per
 * career. The Close button switches the shared state to character creation, which ends the drawing
 * from the next pass on.
 */
using System;
using UnityEngine;

public class LeaderboardScreen : MonoBehaviour 
{
	public GUISkin guiSkin;
	public Texture background;
	
	private StatsSender statsSender;
	
	void Start () 
	{
		// Start needs a scene object named StatsSender; if none exists, Find returns null and
		// GetComponent throws.
		statsSender = GameObject.Find("StatsSender").GetComponent<StatsSender>();
	}
	
	void Update () 
	{
	
	} 
	
	public void GetStats ()
	{
	}

	void OnGUI ()
    {
        // OnGUI can run several times per frame, so all values below are recomputed on every call.
        if ( PersistentData.gameState == GameState.leaderboard )
        {
	        GUI.skin = guiSkin;
            GUI.contentColor = Color.red;
        
            GUI.DrawTexture ( new Rect ( 50, 50, 650, 480), background); 
            GUI.Label( new Rect ( 275, 20, 200, 40 ), "Leaderboards" );
            
            int offset = 80;
        	GUI.Label( new Rect ( offset + 10, 70, 100, 22 ), "Name" ); 
        	GUI.Label( new Rect ( offset + 150, 70, 100, 22 ), "Player" );
        	GUI.Label( new Rect ( offset + 320, 70, 100, 22 ), "Level" );
        	GUI.Label( new Rect ( offset + 400, 70, 100, 22 ), "Matches" );
        	GUI.Label( new Rect ( offset + 490, 70, 100, 22 ), "Glory" );
        	
        	// Header labels are red and row labels black; the colour change applies to every label
        	// drawn after it.
        	GUI.contentColor = Color.black;
        	if ( PersistentData.topCharacters != null )
        	{
	        	// Shows at most ten rows, each 21 pixels lower than the last, starting at y 100,
	        	// so row index 9 sits at y 289.
	        	for ( int i = 0; i < PersistentData.topCharacters.Length && i < 10; i++ )
	        	{
	        		if ( PersistentData.topCharacters[i] != null )
					{
						// Each of the five cells is drawn only when it is non-null, and the rank
						// number appears only together with the name in cell 0.
						if ( PersistentData.topCharacters[i][0] != null )
						{
							GUI.Label( new Rect ( offset - 20, 100 + 21 * i, 150, 22 ), i + 1 + "." ); 
							GUI.Label( new Rect ( offset, 100 + 21 * i, 150, 22 ), PersistentData.topCharacters[i][0] ); 
						}

						if ( PersistentData.topCharacters[i][1] != null )
						{
							GUI.Label( new Rect ( offset + 160, 100 + 21 * i, 150, 22 ), PersistentData.topCharacters[i][1] ); 
						}

						if ( PersistentData.topCharacters[i][2] != null )
						{
							GUI.Label( new Rect ( offset + 330, 100 + 21 * i, 80, 22 ), PersistentData.topCharacters[i][2] );     
						}

						if ( PersistentData.topCharacters[i][3] != null )
						{
							GUI.Label( new Rect ( offset + 420, 100 + 21 * i, 80, 22 ), PersistentData.topCharacters[i][3] );     
						}
	        		
						if ( PersistentData.topCharacters[i][4] != null )
						{
							GUI.Label( new Rect ( offset + 500, 100 + 21 * i, 100, 22 ), PersistentData.topCharacters[i][4] );     
						}
					}
	        	}
	        }
	        else
	        {
				// A null topCharacters array shows this waiting text in place of the table.
				GUI.Label( new Rect ( 70, 100, 100, 25 ), "Please wait..." ); 
	        }
			
			// Kongregate
			if ( PersistentData.playerStats != null && Kongregate.kongregate.IsSignedIn() )
			{
				GUI.contentColor = Color.red;
				GUI.Label( new Rect ( 120, 350, 250, 20 ), Kongregate.kongregate.GetUserName() );     
				GUI.contentColor = Color.black;
        		
				GUI.Label( new Rect ( 120, 371, 250, 20 ), "Total Careers Played: " + PersistentData.playerStats[2] );     
				GUI.Label( new Rect ( 120, 392, 250, 20 ), "Total Matches Fought: " + PersistentData.playerStats[0] );     

				// Win rate is matches minus the value at index 3, as a percentage of matches: with
				// 40 matches and 10 at index 3, 100 * 30 / 40f gives 75. The guard keeps a zero
				// match count from being used as a divisor.
				int playerMatches = Convert.ToInt32 ( PersistentData.playerStats[0] );
				int winRate = 0;
				if ( playerMatches > 0 )
				{
					winRate = Mathf.RoundToInt ( 100 * ( Convert.ToInt32 ( PersistentData.playerStats[0] ) - Convert.ToInt32 ( PersistentData.playerStats[3] ) ) / 
						(float)playerMatches );
				}
				
				GUI.Label( new Rect ( 120, 413, 250, 20 ), "Winning percantage: " + winRate + "%" );     

				int playerCareers = Convert.ToInt32 ( PersistentData.playerStats[2] );
				int gloryPerCareer = 0;
				if ( playerCareers > 0 )
				{
					// Glory at index 1 divided by careers at index 2. For example, 1000 glory over
					// 3 careers gives 333.33, which rounds to 333.
					gloryPerCareer = Mathf.RoundToInt ( Convert.ToInt32 ( PersistentData.playerStats[1] ) / (float)playerCareers );
				}
				
				GUI.Label( new Rect ( 120, 434, 250, 20 ), "Average Glory per Career: " + gloryPerCareer );     

				GUI.Label( new Rect ( 120, 455, 250, 20 ), "Total Glory: " + PersistentData.playerStats[1]);     
			}
			
			if ( PersistentData.generalStats != null )
			{
				int totalMatches = Convert.ToInt32 ( PersistentData.generalStats[0] );
				int totalCareers = Convert.ToInt32 ( PersistentData.generalStats[2] );
				
				// If either total is zero or below, the general stats are set to null and
				// sessionId to -1. This stops the block from drawing, and it stays skipped until
				// the stats are filled again.
				if ( totalMatches <= 0 || totalCareers <= 0 )
				{
					PersistentData.generalStats = null;
					PersistentData.sessionId = -1;
				}
				else
				{
					GUI.contentColor = Color.red;
					GUI.Label( new Rect ( 450, 350, 250, 20 ), "General Game Stats" );     
					GUI.contentColor = Color.black;
	        		
					GUI.Label( new Rect ( 450, 371, 250, 20 ), "Total Careers Played: " + PersistentData.generalStats[2] );     
					GUI.Label( new Rect ( 450, 392, 250, 20 ), "Total Matches Fought: " + PersistentData.generalStats[0] );     
	
					int winRate = 0;
					if ( totalMatches > 0 )
					{
						winRate = Mathf.RoundToInt ( 100 * ( Convert.ToInt32 ( PersistentData.generalStats[0] ) - Convert.ToInt32 ( PersistentData.generalStats[3] ) ) / 
							(float)totalMatches );
					}
					GUI.Label( new Rect ( 450, 413, 250, 20 ), "Winning percantage: " + winRate + "%" );     
	
					// No guard is needed here because the check above already ensures the career
					// count is greater than zero.
					int gloryPerCareer = Mathf.RoundToInt ( Convert.ToInt32 ( PersistentData.generalStats[1] ) / (float)Convert.ToInt32 ( PersistentData.generalStats[2] ) );

					GUI.Label( new Rect ( 450, 434, 250, 20 ), "Average Glory per Career: " + gloryPerCareer );     
				}
			}
            
            
		    if ( GUI.Button ( new Rect ( 275, 550, 200, 40 ), "Close" ) )
		    {
		    	PersistentData.gameState = GameState.characterCreation;
		    }
        }
    }
}
