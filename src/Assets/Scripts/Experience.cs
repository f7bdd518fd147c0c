using UnityEngine;

public class Experience
{
	
	public const int maxLevel = 5;
	public const int expForLevelOne = 200;
	public const int expRisePerLevel = 100;
	
	public static int GetLevel(int experience) {
		
		int level = GetPotentialLevel(experience);
		if(level > maxLevel) level = maxLevel;
		
		return level;
		
	}
	
	/// <summary>
	/// Level 3 needs 300 + 400 = 700. Level 1 or below gives 0, and above maxLevel gives -1.
	/// </summary>
	public static int GetExpForLevel(int level) {	// gets requirement total XP needed to reach a Level from level one
		
		int exp = 0;
		if(level > maxLevel) return -1;
		for(; level > 1; level--) {
			exp += (expForLevelOne + ((level - 1) * expRisePerLevel));
		}
		return exp;
		
	}
	
	/// <summary>
	/// Base 200. Player 5 against 1 gets 100, player 1 against 3 gets 400, and the result is never
	/// below 50.
	/// </summary>
	public static int GetExperience(int playerLevel, int opponentLevel) {
		int returnExp = expForLevelOne;
		if(playerLevel > opponentLevel) {	// if player level is higher than opponent level, player is rewarded less
			returnExp -= 25 * (playerLevel - opponentLevel);
			if(returnExp < 50) returnExp = 50;
		} else if(playerLevel < opponentLevel) {	// if player level is lower, player is rewarded more
			returnExp += expRisePerLevel * (opponentLevel - playerLevel);
		}
		return returnExp;
		
	}
	
	public static bool IsLevelUp(int playerLevel, int experience) {		// checks if player level is lower than potential level and returns true if it's ok to gain level
		if(GetLevel(experience) > playerLevel) return true;
		return false;
	}
	
	
	/// <summary>
	/// Subtracts 300, 400, 500 and so on while any remains, so an exact threshold stays at the
	/// lower level. 0–300 gives 1, 301–700 gives 2 and 701–1200 gives 3. The result is uncapped.
	/// </summary>
	public static int GetPotentialLevel(int experience) {	// gets potential level based on total current xp from level 1
		int level = 0;
		 do {
		 	level ++;
			experience -= (expForLevelOne + (level * expRisePerLevel));
		 } while (experience > 0);
		 return level;
	}
	
}
