/*
 * Runs the level-up screen, where the player picks one new perk. Init fills the candidate list
 * from perk group 3, keeping only perks whose level, group and prerequisite rules are met and that
 * the player does not already own, and it turns the screen on. Update moves the highlight with the
 * stick and keeps the scroll offset in step with it, while OnGUI draws the list, the details of
 * the highlighted perk and the current warrior. Finish appends the chosen perk to the player's
 * persistent perks, notifies StatsSender and switches the game state to opponent selection. Init
 * must run before the screen is used, because perks stays null until it does.
 */
using UnityEngine;

public class LevelupScreen : MonoBehaviour
{
	public DuelManager duelManager;
	public Texture levelUpBg;
	public Texture perkInfoBg;
	public GUISkin guiSkin;
	private bool isActive;
	private Perk[] perks;
	private float timerStart;
	/// <summary>
	/// Time of the last navigation step. Together with uiResponseLimit (0.1 s), it limits a held
	/// stick to about ten rows per second.
	/// </summary>
	private float uiResponseTimer;
	private float uiResponseLimit = 0.1f;
	private Perk newPerk;
	private Vector2 perkListScrollPosition = Vector2.zero;
	/// <summary>
	/// A value of -1 means no row is highlighted yet, and Continue is ignored while it stays -1.
	/// </summary>
	private int focus = -1;
	private string detailsLabel = string.Empty;
	private string detailsText = string.Empty;

	private void Start()
	{
		
	}

	public void Init()
	{
		
		isActive = true;
		perks = this.createPerks();
		timerStart = Time.time;
	}
	
	private void Update()
	{
		if (isActive) {
			// Stops a single frame from stepping both down and up, and stops Continue from
			// confirming in the same frame as a move.
			bool navigated = false;
			
			if ((Time.time - uiResponseTimer) > uiResponseLimit) {
				if ((Input.GetAxis("Move") > 0.5f) || (Input.GetAxis("UpDown") < -0.5f)) {
					uiResponseTimer = Time.time;
					// The first step from -1 only selects row 0, without scrolling. After that
					// each 40 px row shifts the scroll with it, so moving from row 2 to row 3 adds
					// 40.
					if (focus != -1) {
						perkListScrollPosition.y += 40;
					}

					focus++;
					if (focus >= perks.Length) {
						focus = 0;
						perkListScrollPosition.y = 0;
					}
					navigated = true;
				}
			}
			if (!navigated && (Time.time - uiResponseTimer) > uiResponseLimit) {
				if ((Input.GetAxis("Move") < -0.5f) || (Input.GetAxis("UpDown") > 0.5f)) {
					uiResponseTimer = Time.time;
					if (focus != -1) {
						perkListScrollPosition.y -= 40;
					}
					focus--;
					// Wraps to the last row and scrolls to its offset. With 5 perks, focus becomes
					// 4 and the scroll becomes 160. Stepping up from -1 also lands here, because
					// -2 is below 0.
					if (focus < 0) {
						focus = perks.Length-1;
						perkListScrollPosition.y = (perks.Length -1)* 40;
					}
					navigated = true;
				}
			}
			// A Continue release in the first second after Init is ignored.
			if (!navigated && (Input.GetButtonUp("Continue") && ((Time.time - timerStart) > 1)) && (focus >= 0))
			{
				Finish();
			}
		}
		// This runs even while the screen is inactive, and it refreshes the details text every
		// frame from whichever row has focus, including a row that was set by a mouse click in
		// OnGUI.
		if ((focus != -1) && (perks != null))
		{
			if(focus > perks.Length-1)
			{
				focus = 0;
				Debug.Log("Out of perks?");
			}
			else{
			newPerk = perks[focus];
			detailsLabel = newPerk.name;
			detailsText = newPerk.description + "\n\n" + newPerk.flavorText;
			}
		}
	}
	
	private void OnGUI()
	{

		
		if (isActive) {
			
			GUI.skin = guiSkin;
			GUI.contentColor = Color.red;

			GUI.Label(new Rect(Screen.width*0.5f, 10, 200, 40), "Level up!");
			GUI.DrawTexture(new Rect(32, 66, 685, 468), levelUpBg);
			GUI.contentColor = Color.black;
			
			// Perk list
			perkListScrollPosition = GUI.BeginScrollView(new Rect(52, 86, 250, 428), perkListScrollPosition, new Rect(52, 86, 230, 86 + (perks.Length * 40)),false, false);
			float yPos = 86;
			for (int i = 0; i < perks.Length; i++)
			{
				if (focus == i)
				{
					GUI.contentColor = Color.red;
				}
				else
				{
					GUI.contentColor = Color.black;
				}
				if (GUI.Button(new Rect(52, yPos, 220, 27), perks[i].name))
				{
					focus = i;
				}
				yPos += 40;
			}
			GUI.EndScrollView();
			
			// Perk description
			GUI.contentColor = Color.black;
			
			
				GUI.DrawTexture(new Rect(332, 76, 375, 200), perkInfoBg);
			
			GUI.Label(new Rect(482, 82, 200, 30), detailsLabel);
			GUI.Label(new Rect(342, 142, 355, 200), detailsText);
			
			// Your warrior
			GUI.backgroundColor = Color.white;
			GUI.contentColor = Color.red;
			GUI.Box(new Rect(332, 280, 375, 240), "Your Warrior:");
			GUI.contentColor = Color.black;
			GUI.Label(new Rect(345, 298, 200, 26), PersistentData.playerOneData.name);
			GUI.Label(new Rect(647, 298, 60, 26), "Level " + PersistentData.playerOneData.level);
			
			GUI.contentColor = Color.red;
			
			if (PersistentData.playerOneData.creator != null)
			{
				GUI.Label(new Rect(375, 313, 200, 26), "by " + PersistentData.playerOneData.creator);
			}
			GUI.contentColor = Color.black;
			
			// Owned perks are listed 24 px apart. Entries whose perkId is 0 or less are skipped.
			for (int i = 0; i < PersistentData.playerOneData.perks.Length; i++)
			{
				if (PersistentData.playerOneData.perks[i].perkId > 0)
				{
					GUI.Label(new Rect(365, 333 + (24*i), 300, 20), PersistentData.playerOneData.perks[i].description);
				}
			}
			
			GUI.contentColor = Color.red;
			// Finish does nothing here while no row is highlighted and candidates remain.
			if (GUI.Button(new Rect(325, 540, 100, 40), "Done"))
			{
				Finish();
			}
		}
	}
	
	private void Finish()
	{
		// Proceeds when a row is highlighted, or when there are no candidates at all, in which
		// case PerkFactory.GetPerk(0) is added instead. The new array is one longer than the old
		// one, so 3 owned perks become 4, with the new perk at index 3.
		if (focus >= 0 || perks.Length == 0)
		{
			newPerk = perks.Length > 0 ? perks[focus] : PerkFactory.GetPerk(0);	// nothing left to pick: an empty slot
			Perk[] perkArray = new Perk[PersistentData.playerOneData.perks.Length + 1];
			for (int i = 0; i < PersistentData.playerOneData.perks.Length; i++)
			{
				perkArray[i] = PersistentData.playerOneData.perks[i];
			}
			perkArray[perkArray.Length - 1] = newPerk;
			PersistentData.playerOneData.perks = perkArray;
			GameObject.Find("StatsSender").GetComponent<StatsSender>().UpdateCharacter(0, 0, 0, 1);
			// Turning the screen off first stops further input and drawing before the state
			// change.
			isActive = false;
			this.duelManager.SetGameState(GameState.selectOpponent);
		}
	}
	
	/// <summary>
	/// Keeps the order of PerkFactory.perkGroups[3] and logs why each perk was accepted or
	/// rejected.
	/// </summary>
	private Perk[] createPerks()
	{
		System.Collections.ArrayList list = new System.Collections.ArrayList();
		for (int i = 0; i < PerkFactory.perkGroups[3].Length; i++)
		{
			Perk  perk = PerkFactory.GetPerk(PerkFactory.perkGroups[3][i]);
			if (this.perkPreconditionsMet(perk) && !this.playerHasPerk(perk.perkId))
			{
				Debug.Log(perk.name + " added");
				list.Add(perk);
			}
			else
			{
				Debug.Log(perk.name + " rejected");
			}
		}
		return (Perk[])list.ToArray(typeof(Perk));
	}

	private bool playerHasPerk(int perkId)
	{
		for (int i = 0; i < PersistentData.playerOneData.perks.Length; i++)
		{
			if (PersistentData.playerOneData.perks[i].perkId == perkId)
			{
				Debug.Log("Player has perk " + perkId);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks run in this order: player level, then whether another perk of the same group is
	/// owned, then each prerequisite. Prerequisite ids of 0 or below are ignored. For example, a
	/// perk needing level 3 is rejected for a level 2 player before any other check.
	/// </summary>
	private bool perkPreconditionsMet(Perk perk)
	{
		if (PersistentData.playerOneData.level < perk.level)
		{
			Debug.Log("Perk " + perk.perkId + " rejected because level");
			return false;
		}
		else if (PerkFactory.HasPerkInGroup(perk.perkId, perk.perkGroup, PersistentData.playerOneData.perks))
		{
			Debug.Log("Player already has a perk in group " + perk.perkGroup + ", perk " + perk.perkId + " rejected.");
			return false;
		}
		else
		{
			foreach (int i  in perk.preconditions)
			{
				if ((i > 0) && !this.playerHasPerk(i))
				{
					Debug.Log("Player doesn't have prerequisite perk " + i + "for perk " + perk.name);
					return false;
				}
			}
		}
		return true;
	}


}
