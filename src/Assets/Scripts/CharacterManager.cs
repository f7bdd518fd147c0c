/**
 * This script manages the Warrior data
 * 
 * 
 * */
using UnityEngine;

public class CharacterManager
{
	
	
	/// <summary>
	/// Builds a level-0 warrior named "Player 1" for playerNum 1 and "Player 2" for any other
	/// value, with five perk slots that each start as the string "null".
	/// </summary>
	public static WarriorData GetWarriorData(int playerNum)
	{
		string[] perks = new string[] {"null", "null", "null", "null", "null"};

		string name;
		if(playerNum == 1)
		{
			name = "Player 1";
		}
		else
		{
			name = "Player 2";
		}
		return GetWarriorData(name, 0, perks);
	}
	
	public static WarriorData GetWarriorData(string name, int level, string[] perks)
	{		
		WarriorData tempData = new WarriorData();
		tempData.name = name;
		tempData.level = level;
		// The perk array has the same length and order as perks, and each slot holds
		// PerkFactory.GetPerk's result for that name.
		tempData.perks = new Perk[perks.Length];
		for(int i = 0; i < perks.Length; i++)
		{
			tempData.perks[i] = PerkFactory.GetPerk(perks[i]);
		}
		
		return tempData;
	}
}
