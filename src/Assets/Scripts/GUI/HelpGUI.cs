/*
 * Draws the on-screen panels with Unity's immediate-mode GUI. While the duel is paused it shows a
 * box with the help image and buttons that resume or quit through the DuelManager. During the
 * intro, or while playing with the perk display switched on, it shows an info panel for each
 * warrior with name, level, creator and perks. Update flips the perk switch from input, and OnGUI
 * reads it on each GUI event.
 */
using UnityEngine;



public class HelpGUI : MonoBehaviour
{
	public GUISkin guiSkin;
	public WarriorController playerOne;
	public WarriorController playerTwo;
	public DuelManager duelManager;
	
	public Texture2D helpImage;
	public Texture playerInfoBg;
	public Texture enemyInfoBg;
	public Texture perkBg;
	
	private bool showPerks = false;
	
	
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		if (Input.GetButtonUp("Show perks"))
		{
			// Reacts on release, so holding the button flips the perk panels once and not every
			// frame.
			showPerks = !showPerks;
		}
	}
	
	void OnGUI ()
    {
		if ( DuelManager.IsPaused() )
		{
			GUI.skin = guiSkin;
			GUI.color = Color.white;
			GUI.backgroundColor = Color.white;
			GUI.contentColor = Color.red;
	
			// The box is 304 wide and is centred by starting half its width, 152, left of the
			// screen centre. The help image uses its top 478 pixels, and the two buttons sit below
			// the image.
			GUI.Box ( new Rect(Screen.width/2-152, 20, 304,564),"Paused");
			GUI.contentColor = Color.white;
			GUI.Label(new Rect(Screen.width/2-152, 20, 304,478), helpImage);
			if (GUI.Button(new Rect(Screen.width/2-60, 498, 120,24), "Return to Game"))
			{
				duelManager.UnPause();
			}
			if (GUI.Button(new Rect(Screen.width/2-60, 532, 120,24), "Quit Game"))
			{
				duelManager.Quit();
			}
			GUI.contentColor = Color.white;
		}
		else if ( PersistentData.gameState == GameState.intro ||
			( showPerks && PersistentData.gameState == GameState.playing ) )
		{
			GUI.skin = guiSkin;
			GUI.color = Color.white;
			GUI.backgroundColor = Color.white;
			GUI.contentColor = Color.red;
			
			GUI.DrawTexture ( new Rect(0, 70, 251, 223), playerInfoBg); 
			infoBox( playerOne, new Rect(0, 70, 251,223), Color.white);
			
			
			// Enemy (blue) info box --->
			float enemyInfoHeight = 223;
			if ( playerTwo.GetPerks().Length > 7 )
			{
				// The panel grows only past seven perks: nine perks give 50 + 22*9 + 10 = 258
				// instead of the default 223.
				enemyInfoHeight = 50 + ( 22 * playerTwo.GetPerks().Length ) + 10;
			}
			
			GUI.DrawTexture ( new Rect(499, 70, 251, enemyInfoHeight), enemyInfoBg); 
			infoBox( playerTwo, new Rect ( 499, 70, 251, enemyInfoHeight ), Color.white);

		}
	}
	
	
	// Draw the info box
	void infoBox ( WarriorController warrior, Rect rectPosition, Color contentColor ) // Position
	{
		// The group clips its contents, so it grows 26 per perk beyond five. Eight perks give 223
		// + 3*26 = 301, which covers the last row ending at 50 + 22*8 = 226.
		float height = rectPosition.height;
		if ( warrior.GetPerks().Length > 5 )
		{
			height += ( warrior.GetPerks().Length - 5 ) * 26;
		}
		GUI.BeginGroup ( new Rect ( rectPosition.x, rectPosition.y, rectPosition.width, height ) );
		
		GUI.contentColor = Color.red;
		GUI.Label ( new Rect ( 10, 5, 120, 30 ), warrior.GetName() );
		int level = warrior.GetLevel();
		// Negative levels are shown as 0.
		if ( level < 0 ) { level = 0; }
		GUI.Label ( new Rect ( 200, 5, 50, 20 ), "Level " + level );
		if ( warrior.GetWarriorData().creator != null )
		{
			GUI.Label ( new Rect ( 30, 25, 150, 20 ), "by " + warrior.GetWarriorData().creator );
		}
		GUI.contentColor = contentColor;
		
		for ( int i = 0; i < warrior.GetPerks().Length; i++ )
		{
			// A perk with id zero or below is skipped but keeps its row index, which leaves a gap
			// in the list.
			if ( warrior.GetPerks()[i].perkId > 0 )
			{
				GUI.DrawTexture ( new Rect ( 10, 50 + 22*i, 230, 22 ), perkBg ); 
				GUI.Label ( new Rect ( 15, 50 + 22*i, 220, 20 ), warrior.GetPerks()[i].description );
			}
		}
		GUI.EndGroup ();
	}
}
