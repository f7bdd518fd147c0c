/*
 * Runs a timed credits sequence while the game state is credits, then switches to character
 * creation at 62 seconds. Update advances a static timer, fades the credit texture and picks each
 * caption by time window, and OnGUI offers a Start button that skips ahead. Outside credits,
 * Update hides the text and zeroes the texture alpha.
 */
using UnityEngine;

public class CreditsScreen : MonoBehaviour {
	
	public GUIText creditText;
	public GUISkin guiSkin;
	
	public GUITexture creditTexture;

	/// <summary>
	/// Static, so every instance shares it; only Init sets it back to zero, and the else branch in
	/// Update leaves it as is.
	/// </summary>
	private static float timer = 0;
	
	void Start () 
	{
		Init();
		
		creditTexture.enabled = true;
	}
	
	void Update()
	{
		if(PersistentData.gameState == GameState.credits)
		{
			if(timer < 50)
			{
				Color c2 = creditTexture.color;			
				// Lerp clamps its factor, so alpha climbs from 0 to 1 over the first 5 seconds and
				// then stays at 1.
				c2.a = Mathf.Lerp(0, 1, timer/5);
				creditTexture.color = c2;
			}
			timer += Time.deltaTime;
			// Thresholds are tested from the highest down, so only the latest window applies: a
			// timer of 20 lands in the >18 branch.
			if(timer > 62)
			{
				creditTexture.enabled = false;
				PersistentData.gameState = GameState.characterCreation;
			}
			else if(timer > 58)
			{
				Color c2 = creditTexture.color;			
				// Fades out over 3 seconds: at timer 59.5 the factor is 0.5, and alpha reaches 0
				// at 61, one second before the state switch.
				c2.a = Mathf.Lerp(1, 0, (timer - 58)/3);
				creditTexture.color = c2;
				creditText.text = string.Empty;
				creditText.enabled = false;
			}
			else if(timer > 53)
			{
				creditText.text = "Music:\nHyvää iltaa kyyhkysein\nFinnish folk tune\nperformed by Alan Grey";
			}
			else if(timer > 48)
			{
				creditText.text = "Music:\nBedrich Smetana - Moldau\nperformed by Sample Ensemble 2010\nRecorded by Greg Hill & Henry Dale";
			}
			else if(timer > 43)
			{
				creditText.text = "Web Design:\nDan Marsh\nEva North";
			}
			else if(timer > 38)
			{
				creditText.text = "Database Programming:\nCarl Stone";
			}
			else if(timer > 33)
			{
				creditText.text = "2D Graphics:\nDan Marsh\nAlan Grey";
			}
			else if(timer > 28)
			{
				creditText.text = "Sounds:\nCarl Stone";
			}
			else if(timer > 23)
			{
				creditText.text = "Animation:\nAlan Grey";
			}
			else if(timer > 18)
			{
				creditText.text = "3D Modelling:\nAlan Grey\nFred Lake";
			}
			else if(timer > 13)
			{
				creditText.text = "Programming:\nAlan Grey";
			}
			else if(timer > 6)
			{
				creditText.pixelOffset = new Vector2(0, -100);
				creditText.text = "Game Design:\nAlan Grey\nBrian Holt\nCarl Stone";
				creditText.enabled = true;
			}
			else
			{
				creditText.enabled = false;
				creditTexture.enabled = true;
			}
		}
		else
		{
			creditText.enabled = false;
			creditText.pixelOffset = new Vector2(0, 50);
			Color c = creditTexture.color;
			c.a = 0;
			creditTexture.color = c;
		}
	}
	
	public static void Init()
	{
		timer = 0.0f;
	}

	void OnGUI () 
	{	
		if(PersistentData.gameState == GameState.credits)
		{
			GUI.skin = guiSkin;
			GUI.contentColor = Color.red;

			if(GUI.Button(new Rect(Screen.width - 120, Screen.height-40, 100, 30), "Start"))
			{
				PersistentData.gameState = GameState.characterCreation;
			}
		}
	}
}
