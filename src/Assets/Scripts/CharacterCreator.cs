/*
 * Runs the character-creation menu with Unity's immediate-mode GUI, and each OnGUI call branches
 * on PersistentData.gameState. In the creation state it draws the name field, one button per perk
 * slot, a perk picker for the open slot and a details panel. In the fade state it fades the music
 * and waits for the Arena level to stream in before loading it, and in the help state it shows a
 * scrolling instructions image. perkSlot and the parallel perks/selectedPerks arrays are the state
 * shared between the drawing code and the validation helpers. Pressing Done validates the
 * character, then builds a WarriorData, starts the career and sends stats.
 */
using UnityEngine;

public class CharacterCreator : MonoBehaviour {

	public GUISkin guiSkin;
	/// <summary>
	/// Holds the 1-based number of the slot whose picker is open, or -1 when none is open; every
	/// array access uses perkSlot-1.
	/// </summary>
	private int perkSlot = -1;
	/// <summary>
	/// An entry counts only where the matching selectedPerks flag is true.
	/// </summary>
	private Perk[] perks;
	private string characterName = "Name";
	public int initialPerks = 3;
	private bool[] selectedPerks;
	public StatsSender statsSender;
	public Texture swordBox;
	public AudioSource music;
	
	public Texture helpScreen;
	public Texture clanBear;
	public Texture clanEagle;
	public Texture clanElk;
	public Texture religionChristian;
	public Texture religionPagan;
	
	private string detailsLabel = string.Empty;
	private string detailsText = string.Empty;
	
	private Vector2 perkListScrollPosition = Vector2.zero;
	private Vector2 helpPosition = Vector2.zero;
	
	private string errorMsg = string.Empty;
	
	private bool isLoading = false;
	
	/// <summary>
	/// Counts seconds since Done was pressed, added in the fade branch; Arena loads only once this
	/// passes 2.
	/// </summary>
	private float fadeOutTimer = 0.0f;
	private float screenCenter = 512.0f;
	void Start()
	{
		perkSlot = -1;
		characterName = "Name";
		perks = new Perk[initialPerks];
		statsSender = GameObject.Find("StatsSender").GetComponent<StatsSender>();
		selectedPerks = new bool[5];
		isLoading = false;
	}
	
	void Update()
	{
		// Uses integer division before the float conversion, so a width of 1025 gives 512.
		screenCenter = Screen.width/2;
	}
	
	void OnGUI()
	{
		if(PersistentData.gameState == GameState.characterCreation)
		{
			GUI.skin = guiSkin;
			GUI.color = Color.white;
			
			GUI.backgroundColor = Color.white;
			GUI.contentColor = Color.red;
			if(Kongregate.kongregate.isKongregate)
				GUI.Label(new Rect(630,10, 120, 25), Kongregate.kongregate.GetUserName());
				
			GUI.DrawTexture(new Rect(20,20, 213,410), swordBox);
			GUI.Label(new Rect(90, 100, 150, 30), "Create a Character");
			GUI.contentColor = Color.white;
			characterName = GUI.TextField(new Rect(70, 140, 150, 20), characterName,15);
			
			// Places each slot button 30 pixels below the last, so index 2 sits at y = 235.
			for(int i = 0; i < perks.Length; i++)
			{
				string perkName = "Choose Perk...";
				if(selectedPerks[i])
					perkName = perks[i].name;
				
				// Because perkSlot is one ahead of i, this turns the open slot's button red.
				if(perkSlot -1 == i)
					GUI.contentColor = Color.red;
				else
					GUI.contentColor = Color.black;
				if(GUI.Button(new Rect(70, 175 + (i * 30), 150, 25), perkName))
				{
					// Opens the picker column for this slot; the details panel shows either a
					// prompt or the chosen perk's text.
					perkSlot = i + 1;
					if(!selectedPerks[i])
					{
						detailsLabel = "Perk slot " + perkSlot;
						detailsText = "Choose a Perk for this slot";
					}
					else
					{
						detailsLabel = perks[i].name;
						detailsText = perks[i].description + "\n\n" + perks[i].flavorText;
					}
						
				}
			}
			GUI.contentColor = Color.red;
			
			// With &&, IsValidCharacter runs only on the click; it can clear invalid perks and
			// rewrites errorMsg.
			if(GUI.Button(new Rect(screenCenter - 100, 500, 200, 40), "Done") && IsValidCharacter())
			{
				isLoading = true;
				
				PersistentData.gameState = GameState.fadeOutOfMenu;
				GetComponent<AudioSource>().Play();
				fadeOutTimer = 0.0f;
				PersistentData.playerOneData.name = characterName;
				
				WarriorData tempData = new WarriorData();
				tempData.name = characterName;
				if(Kongregate.kongregate.IsSignedIn())
					tempData.creator = Kongregate.kongregate.GetUserName();
				
				tempData.id = 0;
				// Fills each unchosen slot with perk 0 so the career receives a full perks array.
				for(int i = 0; i < perks.Length; i++)
				{
					if(!selectedPerks[i])
						perks[i] = PerkFactory.GetPerk(0);
				}
				tempData.perks = perks;
				tempData.glory = 0;
				tempData.level = 1;
				PersistentData.InitCareer(tempData);

				statsSender.SendCareerStartStats();
			}
			GUI.contentColor = Color.black;
			if(GUI.Button(new Rect(600, 470, 130, 30), "Leaderboards"))
			{
				statsSender.GetTopCharacters();
				statsSender.GetPlayerStats();
				statsSender.GetGeneralStats();
				PersistentData.gameState = GameState.leaderboard;
			}
			if(GUI.Button(new Rect(600, 510, 130, 30), "Instructions"))
			{
				PersistentData.gameState = GameState.help;
			}
			if(GUI.Button(new Rect(600, 550, 130, 30), "Credits"))
			{
				CreditsScreen.Init();
				PersistentData.gameState = GameState.credits;
			}
			// A session id of -1 is shown as no server session yet.
			if(PersistentData.sessionId == -1)
			{
				GUI.contentColor = Color.red;
				GUI.Label(new Rect(screenCenter - 300, 265, 180, 40), "Contacting server");
			}
			
			if(errorMsg.Length > 0)
			{
				GUI.contentColor = Color.red;
				GUI.Label(new Rect(screenCenter - 300, 285, 180, 40), errorMsg);
			}
			
			if(perkSlot != -1)
			{
				GUI.contentColor = Color.white;
				string perkSlotName = string.Empty;
				if(perkSlot != -1)
					perkSlotName = "Perk " + perkSlot;
				GUI.DrawTexture(new Rect(263,20, 213,410), swordBox);
				GUI.Label(new Rect(333, 100, 150, 30), perkSlotName);
				GUI.contentColor = Color.black;
				// The 1000-pixel content rect is taller than the 270-pixel view, which makes the
				// list scroll.
				perkListScrollPosition = GUI.BeginScrollView(new Rect(313, 145, 180, 270), perkListScrollPosition, new Rect(313, 145, 160, 1000));
				int pcount = 145;
				// Walks the open slot's perk group and skips perks with unmet preconditions or
				// perks held in another slot; pcount grows only for drawn buttons, so the list has
				// no gaps.
				for(int i = 0; i < PerkFactory.perkGroups[perkSlot-1].Length; i++)
				{
					if(perkPreconditionsMet(PerkFactory.perkGroups[perkSlot-1][i]) && ! playerHasPerk(PerkFactory.perkGroups[perkSlot-1][i]))
					{
						// Shows the current choice in red; the colour goes back to black after
						// each entry.
						if(selectedPerks[perkSlot-1] && PerkFactory.perkGroups[perkSlot-1][i] == perks[perkSlot-1].perkId)
							GUI.contentColor = Color.red;
						
						if(GUI.Button(new Rect(313, pcount, 150, 25), PerkFactory.GetPerk(PerkFactory.perkGroups[perkSlot-1][i]).name))
						{
							// Clicking a different perk selects it, while clicking the one already
							// chosen clears the slot to a default Perk.
							if(!selectedPerks[perkSlot-1] || perks[perkSlot-1].perkId != PerkFactory.perkGroups[perkSlot-1][i])
							{
								perks[perkSlot-1] = PerkFactory.GetPerk(PerkFactory.perkGroups[perkSlot-1][i]);
								selectedPerks[perkSlot-1] = true;
								detailsLabel = perks[perkSlot-1].name;
								detailsText = perks[perkSlot-1].description + "\n\n" + perks[perkSlot-1].flavorText;
							}
							else
							{
								perks[perkSlot-1] = new Perk();
								selectedPerks[perkSlot-1] = false;
								detailsLabel = perks[perkSlot-1].name;
								detailsText = perks[perkSlot-1].description + "\n\n" + perks[perkSlot-1].flavorText;
							}
						}
						pcount += 30;
					}
					GUI.contentColor = Color.black;

				}
				GUI.EndScrollView();
				
				GUI.contentColor = Color.white;
				GUI.DrawTexture(new Rect(503,20,213,410), swordBox);
				GUI.Label(new Rect(573, 100, 150, 30), detailsLabel);
				GUI.Label(new Rect(553, 130, 150, 30), detailsText);
				//draw perk image
				Rect imgRect = new Rect(565,292,128,128);
				// Only perk ids 1, 2, 3, 56 and 57 have an image here; other ids draw none.
				if(perks[perkSlot - 1].perkId == 1)
					GUI.DrawTexture(imgRect, clanElk);
				else if(perks[perkSlot-1].perkId == 2)
					GUI.DrawTexture(imgRect, clanBear);
				else if(perks[perkSlot-1].perkId == 3)
					GUI.DrawTexture(imgRect, clanEagle);
				else if(perks[perkSlot-1].perkId == 56)
					GUI.DrawTexture(imgRect, religionChristian);
				else if(perks[perkSlot-1].perkId == 57)
					GUI.DrawTexture(imgRect, religionPagan);
				
			}
		}
		else if(PersistentData.gameState == GameState.fadeOutOfMenu)
		{
			fadeOutTimer += Time.deltaTime;
			// Scales the volume on each GUI call by 1 - dt*10; with dt = 0.02 that multiplies it
			// by 0.8 each call.
			music.volume *= 1 - Time.deltaTime * 10;
			
			if(isLoading)
			{
				// Converts stream progress from 0..1 to a percent; from 99 on, loading counts as
				// finished and the 2-second timer alone gates the level load.
				int percent = Mathf.RoundToInt(Application.GetStreamProgressForLevel("Arena") * 100);
				GUI.Label(new Rect(275, 550, 200, 30), "Loading, please wait... " + percent.ToString() + "%");
				if(percent >= 99)
					isLoading = false;
			}
			if(fadeOutTimer > 2 && ! isLoading)
				Application.LoadLevel("Arena");

		}
		else if(PersistentData.gameState == GameState.help)
		{
			GUI.skin = guiSkin;
			// The 960-pixel content holds the 900-pixel image plus the Close button at y = 910.
			helpPosition = GUI.BeginScrollView(new Rect(0,0,740,600), helpPosition, new Rect(0, 0, 708, 960));
			GUI.DrawTexture(new Rect(10,0,708,900), helpScreen);
			GUI.contentColor = Color.black;
			if(GUI.Button(new Rect(325, 910, 100, 40), "Close"))
			{
				PersistentData.gameState = GameState.characterCreation;
			}
			GUI.EndScrollView();
		}
	}
	
	/// <summary>
	/// Skips the open slot so its own choice never blocks picking or re-picking in that slot.
	/// </summary>
	private bool playerHasPerk(int perkId)
	{
		for(int i = 0; i < perks.Length; i++)
		{
			if(selectedPerks[i] && i != perkSlot-1 && perks[i].perkId == perkId)
				return true;
		}
		return false;
	}
	private bool perkPreconditionsMet(int perkId)
	{
		// Fixes the level at 1, so perks whose level is above 1 never pass.
		return perkPreconditionsMet(perkId,1);
	}
	private bool perkPreconditionsMet(int perkId, int playerLevel)
	{
		
		Perk p = PerkFactory.GetPerk(perkId);

		if(playerLevel < p.level)
			return false;
		
		if(PerkFactory.HasPerkInGroup(p.perkId, p.perkGroup, perks))
		{
		}
		
		if(p.preconditions == null || p.preconditions.Length == 0)
			return true;
		
		// Each precondition must be held in some selected slot other than the open one.
		foreach(int pre in p.preconditions)
		{
			if(!playerHasPerk(pre))
				return false;
		}
		
		return true;
	}
	
	private bool validatePerks()
	{
		bool ret = true;
		// Saves the open slot so it can be restored after the check and the picker stays open.
		int openSlot = perkSlot;
		perkSlot = -1;	// the open slot's perk counts too
		for(int i = 0; i < perks.Length; i++)
		{
			if(selectedPerks[i] && !perkPreconditionsMet(perks[i].perkId))
			{
				removePerk(i);
				ret = false;
			}
		}
		perkSlot = openSlot;
		
		return ret;
	}
	
	/// <summary>
	/// Resets the slot to perk 0 and marks it unchosen.
	/// </summary>
	private void removePerk(int perkSlotNum)
	{
		perks[perkSlotNum] = PerkFactory.GetPerk(0);
		selectedPerks[perkSlotNum] = false;
	}
	
	private bool IsValidCharacter()
	{
		bool valid = true;
		errorMsg = string.Empty;
		
		// These entries are compared against the trimmed, lower-cased name.
		string[] invalidNames = new string[] { "name", string.Empty, "valid name", "validname", "noname", "no name" };
		
		characterName = characterName.Trim();
		// The name checks are exclusive, so a name under 4 characters is never compared with the
		// list; "Name" passes the length check, then matches "name" and gets "Missing name."
		if(characterName.IndexOf("=") > -1 || characterName.IndexOf(";") > -1)
		{
			errorMsg += "Invalid character in name.\n";
			valid = false;
		}
		else if(characterName.Length < 4)
		{
			errorMsg += "Name is too short.\n";
			valid = false;
		}
		else
		{
			foreach(string inVal in invalidNames)
			{
				if(inVal.Equals(characterName.ToLower()))
				{
					errorMsg += "Missing name.\n";
					valid = false;
				}
			}
		}
		// Runs even when the name failed, so all error messages add up in errorMsg.
		if(!validatePerks())
		{
			errorMsg += "Invalid perks. Try again.\n";
			valid = false;
		}
		
		int selectedPerkCount = 0;
		foreach(bool selPerk in selectedPerks)
		{
			if(selPerk)
				selectedPerkCount++;
		}
		
		// With initialPerks = 3, two chosen perks fail here.
		if(selectedPerkCount < initialPerks)
		{
			errorMsg += "Missing perks.\n";
			valid = false;
		}
		
		return valid;
	}
}
