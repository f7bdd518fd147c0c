/*
 * Collects the figures for one match: attack and hit counts per attack kind, each kept in an array
 * of three entries, plus damage, glory, outcome, movement bounds and timing. ToString builds a
 * one-line summary from GetAccuracy and GetMatchTime. Both victory and the angle bounds start at
 * -1.
 */
using System;
using UnityEngine;

public class MatchStatistics
{
	public DateTime startTime;

	public DateTime endTime;

	public TimeSpan pauseTime = default(System.TimeSpan);

	public int finishingMove;

	public int[] attacksCharge = new int[3];

	public int[] attacksSlash = new int[3];

	public int[] attacksThrust = new int[3];

	public int[] attacksBash = new int[3];

	public int[] hitsCharge = new int[3];

	public int[] hitsSlash = new int[3];

	public int[] hitsThrust = new int[3];

	public int[] hitsBash = new int[3];

	public float damageTaken;

	public int glory;

	public int victory = -1;

	public int overturns;

	public int broken;

	public int rpsWon;

	public Vector3 minPos;

	public Vector3 maxPos;

	public double minAngle = -1;

	public double maxAngle = -1;

	public override string ToString()
	{
		String result = String.Empty;
		result += "Accuracy: " + GetAccuracy() + " ";
		result += "DamageTaken: " + damageTaken + " ";
		result += "Overturns: " + overturns + " ";
		result += "Broken: " + broken + " ";
		result += "Time:" + GetMatchTime();
		return result;

	}

	/// <summary>
	/// Divides the sum of all twelve hit entries by the sum of all twelve attack entries, so 4 hits
	/// out of 10 attacks gives 0.4. When there are no hits the result is 0.
	/// </summary>
	public float GetAccuracy()
	{
		int totalAttacks = 0;
		int totalHits = 0;
		totalAttacks += GetSum(attacksCharge);
		totalAttacks += GetSum(attacksSlash);
		totalAttacks += GetSum(attacksThrust);
		totalAttacks += GetSum(attacksBash);

		totalHits += GetSum(hitsCharge);
		totalHits += GetSum(hitsSlash);
		totalHits += GetSum(hitsThrust);
		totalHits += GetSum(hitsBash);

		if (totalHits == 0)
		{
			return 0;
		}
		else
		{
			return (float)totalHits / totalAttacks;
		}
	}

	private int GetSum(int[] intArray)
	{
		int sum = 0;
		foreach (int i in intArray)
		{
			sum += i;
		}
		return sum;
	}

	public int GetMatchTime()
	{
		// Elapsed wall time minus paused time, rounded to whole seconds. For example, 95.6 s
		// elapsed with 10.2 s paused gives 85.4, which rounds to 85.
		int matchTime = (int)Math.Round((endTime - startTime).TotalSeconds - pauseTime.TotalSeconds);
		return matchTime;
	}

	/// <summary>
	/// The straight-line distance between the two position bounds, rounded.
	/// </summary>
	public int GetMovement()
	{
		return (int)Math.Round(Vector3.Distance(minPos, maxPos));
	}
}
