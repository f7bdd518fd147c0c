/*
 * Describes one opponent choice with a difficulty label and level. The constructor stores both and
 * creates a random opponent whose level is its perk count minus 2, so 5 perks give level 3.
 */
using UnityEngine;

public class OpponentSelectScreen
{
	public WarriorData opponent;
	public Rect area;
	public bool isActive;
	public float gloryBonus;
	public float randomGloryBonus;
	public string difficultyLabel = string.Empty;
	public int difficulty;

	public OpponentSelectScreen(OpponentSelector opponentSelector, string difficultyLabel, int opponentPerks, int difficultyLevel)
	{
		this.difficulty = difficultyLevel;
		this.difficultyLabel = difficultyLabel;
		this.SetRandomOpponent(opponentPerks);
	}

	public void SetRandomOpponent(int opponentPerks)
	{
		this.opponent.name = "Faceless enemy";
		this.opponent.level = (opponentPerks - 2);
		this.opponent.perks = PerkFactory.GetRandomPerks(opponentPerks);
		MonoBehaviour.print(this.opponent.level + " level opponent");
	}
}
