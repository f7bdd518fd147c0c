/*
 * Accumulates one player's statistics across matches. AddMatchStats adds a match's figures into
 * the running totals. It takes hits received and damage dealt from the enemy's match statistics,
 * and the rewards from Glory. The getters and ToString derive summaries from these totals.
 */
using UnityEngine;

public class CareerStatistics
{
    /// <summary>
    /// Each attack and hit counter keeps three separate entries, which are summed together wherever
    /// a total is needed.
    /// </summary>
    public int[] attacksCharge = new int[3];
    public int[] attacksSlash = new int[3];
    public int[] attacksThrust = new int[3];
    public int[] attacksBash = new int[3];
    public int[] hitsCharge = new int[3];
    public int[] hitsSlash = new int[3];
    public int[] hitsThrust = new int[3];
    public int[] hitsBash = new int[3];
    /// <summary>
    /// Total hits received, summed from the enemy's hit counters.
    /// </summary>
    public int hitSelfTotal = 0;
    public float damageTaken = 0;
    public float damageDealt = 0;
    public int overturns = 0;
    public int broken = 0;
    public float gameTime = 0;
    public int[] perfRewards = new int[4];
    public int[] dramaRewards = new int[4];

    public override string ToString()
    {
        string myString = string.Empty;

        myString = myString + "Accuracy: " + GetAccuracy() + " ";
        myString = myString + "DamageTaken: " + damageTaken + " ";
        myString = myString + "Overturns: " + overturns + " ";
        myString = myString + "Broken: " + broken + " ";
        myString = myString + "Time:" + gameTime;

        return myString;
    }

    public float GetAccuracy()
    {
        int attacks = 0;
        int hits = 0;

        attacks += GetSum(attacksCharge);
        attacks += GetSum(attacksSlash);
        attacks += GetSum(attacksThrust);
        attacks += GetSum(attacksBash);
        hits += GetHitsDealt();

        // Returns 0 when no hit landed, which also covers the case of zero attacks. Otherwise it
        // returns hits over attacks, so 3 hits from 12 attacks give 0.25.
        if (hits == 0)
            return 0;

        return (float)hits / attacks;
    }

    private int GetSum(int[] intArray)
    {
        int sum = 0;
        foreach (int num in intArray)
        {
            sum += num;
        }
        return sum;
    }
    
    public int GetHitsDealt()
    {
        int hits = 0;
        hits += GetSum(hitsCharge);
        hits += GetSum(hitsSlash);
        hits += GetSum(hitsThrust);
        hits += GetSum(hitsBash);
        return hits;
    }

    /// <summary>
    /// Adds MatchStatistics into CareerStatistics.
    /// </summary>
    /// <param name="playerStats">Player match statistics.</param>
    /// <param name="enemyStats">Enemy match statistics.</param>
    public void AddMatchStats(MatchStatistics playerStats, MatchStatistics enemyStats)
    {
        for (int i = 0; i < 3; i++)
        {
            attacksCharge[i] += playerStats.attacksCharge[i];
            hitsCharge[i] += playerStats.hitsCharge[i];
            // The enemy's hits are counted as hits on this player.
            hitSelfTotal += enemyStats.hitsCharge[i];
            attacksSlash[i] += playerStats.attacksSlash[i];
            hitsSlash[i] += playerStats.hitsSlash[i];
            hitSelfTotal += enemyStats.hitsSlash[i];
            attacksThrust[i] += playerStats.attacksThrust[i];
            hitsThrust[i] += playerStats.hitsThrust[i];
            hitSelfTotal += enemyStats.hitsThrust[i];
            attacksBash[i] += playerStats.attacksBash[i];
            hitsBash[i] += playerStats.hitsBash[i];
            hitSelfTotal += enemyStats.hitsBash[i];
        }

        damageTaken += playerStats.damageTaken;
        // Damage dealt is taken from the enemy's damage taken.
        damageDealt += enemyStats.damageTaken;
        overturns += playerStats.overturns;
        broken += playerStats.broken;

        gameTime += playerStats.GetMatchTime();

        // Copies as many reward entries as Glory returns; the totals here hold four.
        int[] performaceRewards = Glory.GetPerformaceRewards();
        for (int i = 0; i < performaceRewards.Length; i++)
        {
            perfRewards[i] += performaceRewards[i];
        }
        
        int[] flairRewards = Glory.GetFlairRewards();
        for (int i = 0; i < flairRewards.Length; i++)
        {
            dramaRewards[i] += flairRewards[i];
        }
    }

}
