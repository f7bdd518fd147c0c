/*
 * Picks each move for a computer-controlled warrior by weighted random choice. The constructor
 * builds a six-slot history of the opponent's attacks and calls initialize, which reads the
 * difficulty and both warriors' perks to scale the attack preferences and set the idle weight.
 * GetAction starts from those weights and scales them by momentum, by a fuzzed distance to the
 * opponent and by a prediction drawn from the history. It then squares the weights and rolls once.
 * RegisterMove fills the history, so the prediction only reflects moves passed to it.
 */
using UnityEngine;
using System;

public class AIController
{
    private WarriorController warriorController;
    private GameObject enemy;
    private WarriorController enemyWarriorController;
    /// <summary>
    /// Ring buffer of the opponent's last six charge, slash or thrust moves. Slots start as idle,
    /// and idle slots weaken the prediction in getEnemyMoveMultiplyers.
    /// </summary>
    private WarriorController.Action[] enemyMoveCount;
    /// <summary>
    /// Slot last written. RegisterMove advances it before writing, so the first registered move
    /// lands in slot 1.
    /// </summary>
    private int enemyMoveCountIndex;
    public bool initialized;

    private float idlePref;
    
    /// <summary>
    /// Base weights for the four attacks. initialize multiplies them by perk bonuses, and every
    /// GetAction call reads them without changing them.
    /// </summary>
    private float preferenceCharge = 1f;
    private float preferenceSlash = 1f;
    private float preferenceThrust = 0.9f;
    private float preferenceBash = 1f;

    private float difficulty = 2;

    /// <summary>
    /// Distance bands as {inner, outer} pairs, compared against the fuzzed distance between the two
    /// collision points.
    /// </summary>
    private float[] chargeRange = { 3.5f, 5f };
    private float[] slashRange = { 2.9f, 3.6f };
    private float[] thrustRange = { 2.6f, 3.8f };
    private float[] bashRange = { 2f, 2.5f };
	
	public AIController(WarriorController warrior)
	{
        warriorController = warrior;
        enemy = warriorController.otherCharacter;
		
		enemyWarriorController = enemy.GetComponent<WarriorController>();
		
        enemyMoveCount = new WarriorController.Action[6];
        for (int i = 0; i < enemyMoveCount.Length; i++)
            enemyMoveCount[i] = WarriorController.Action.idle;
        
        enemyMoveCountIndex = 0;
		
        initialize();
	}

    /// <summary>
    /// Does its work only when the warrior's perk list is non-null; otherwise initialized stays
    /// false and the preferences are untouched. Each successful call multiplies the preferences
    /// again rather than resetting them.
    /// </summary>
    public void initialize()
    {
        difficulty = PersistentData.difficulty;

        if (warriorController.GetPerks() != null)
        {
            foreach (Perk perk in warriorController.GetPerks())
            {
                for (int i = 0; i < perk.conditions.Length; i++)
                {
                    // Speed strengths are scaled by ten before use; any other effect uses its
                    // strength directly.
                    float amount = 1;

                    if (perk.effectTypes[i] == Perk.EffectType.Speed)
                    {
                        amount = perk.effectStrengths[i] * 10;
                    }
                    else
                    {
                        amount = perk.effectStrengths[i];
                    }


                    if (perk.conditions[i] == Perk.ConditionType.charge)
                    {
                        // amount * 5 * difficulty / 5 equals amount * difficulty, so a strength of
                        // 1.2 at difficulty 2 multiplies the charge weight by 2.4.
                        preferenceCharge *= amount * 5 * difficulty / 5;
                    }
                    else if (perk.conditions[i] == Perk.ConditionType.slash)
                    {
                        preferenceSlash *= amount * 5 * difficulty / 5;
                    }
                    else if (perk.conditions[i] == Perk.ConditionType.thrust)
                    {
                        preferenceThrust *= amount * 5 * difficulty / 5;
                    }
                    else if (perk.conditions[i] == Perk.ConditionType.bash)
                    {
                        // Bash gets amount * difficulty / 5, so the same strength of 1.2 at
                        // difficulty 2 gives 0.48.
                        preferenceBash *= amount * difficulty / 5;
                    }
                    //speed does not matter in any way
                }
            }

            // The opponent's perks boost the move named in the comments below by amount * 3 *
            // difficulty / 5; a strength of 1.2 at difficulty 2 gives 1.44. An enemy bash perk has
            // no branch and changes nothing.
            foreach (Perk perk in enemyWarriorController.GetPerks())
            {
                for (int i = 0; i < perk.conditions.Length; i++)
                {
                    float amount = 1;
                    if (perk.effectTypes[i] == Perk.EffectType.Speed)
                    {
                        amount = perk.effectStrengths[i] * 10;
                    }
                    else
                    {
                        amount = perk.effectStrengths[i];
                    }

                    if (perk.conditions[i] == Perk.ConditionType.charge)//set priority to thrust when enemy has charge bonus
                    {
                        preferenceThrust *= amount * 3 * difficulty / 5;
                    }
                    else if (perk.conditions[i] == Perk.ConditionType.slash)//set priority to charge
                    {
                        preferenceCharge *= amount * 3 * difficulty / 5;
                    }
                    else if (perk.conditions[i] == Perk.ConditionType.thrust)//set priority to slash
                    {
                        preferenceSlash *= amount * 3 * difficulty / 5;
                    }
                }
            }

            // Difficulty 2 gives 100 and difficulty 10 gives 4, before the squaring in GetAction.
            idlePref = (12 - difficulty) * (12 - difficulty);//higher diff: more idle, lower diff: less idle

            initialized = true;
            MonoBehaviour.print("AI initialized");
        }
    }

    public WarriorController.Action GetAction()
    {
		WarriorController.Action action = WarriorController.Action.idle;
        // Slots are charge, slash, thrust, bash, forward, backward and idle, in that order, which
        // must match the index mapping at the end of this method.
        float[] move = { preferenceCharge, preferenceSlash, preferenceThrust, preferenceBash, 2, 1.5f, idlePref };//tune initial move prefs here

        float range = Vector3.Distance(warriorController.collisionPoint.position, enemyWarriorController.collisionPoint.position);
        // Difference of two uniform draws, each scaled by 1.2 / (12 - difficulty). At difficulty 2
        // it shifts the measured distance by at most 0.12 either way.
        float fuzz = 1.2f * UnityEngine.Random.value / (12 - difficulty) - 1.2f * UnityEngine.Random.value / (12 - difficulty);
        range += fuzz;

        // Momentum as a fraction of its maximum, with its sign flipped for player 2 so the same
        // thresholds serve either player.
        float momentum = HitResolver.GetMomentum() / HitResolver.GetMomentumMax();

        if (warriorController.playerNum == 2)
            momentum *= -1;

        // Seven momentum bands reshape the weights; the band from -0.25 up to 0.25 leaves them
        // unchanged.
        if (momentum <= -1f)
        {
            move[0] *= 0.75f;
            move[2] *= 1.5f;
            move[4] *= 0.1f;//forward
            move[5] *= 0.1f;//backward
            move[6] *= 0.5f;//idle
        }
        else if (momentum < -0.65)
        {
            move[0] *= 0.85f;
            move[2] *= 1.25f;
            move[3] *= 4f;
            move[4] *= 0.5f;
            move[5] *= 2f;
            move[6] *= 4f;
        }
        else if (momentum < -0.25)
        {
            move[0] *= 0.5f;
            move[3] *= 2f;
            move[6] *= 2;
        }
        else if (momentum < 0.25)
        {

        }
        else if (momentum < 0.65)
        {
            move[0] *= 2f;
            move[3] *= 0.5f;
            move[6] *= 0.5f;
        }
        else if (momentum < 1f)
        {
            move[0] *= 4f;
            move[2] *= 0.5f;
            move[3] *= 0.25f;
            move[4] *= 2f;
            move[5] *= 0.5f;
            move[6] *= 0.1f;
        }
        else
        {
            move[1] *= 2f;
            move[3] *= 0.1f;
            move[4] *= 4f;
            move[5] *= 0.1f;
            move[6] *= 0.1f;
        }

        // Each attack keeps full weight inside its inner bound and is cut outside it. At a
        // distance of 3.0, bash drops to 0.05 and thrust to 0.25. Slash also drops to 0.25 while
        // charge is raised by 1.25, and the charge band then keeps charge and raises thrust by
        // 1.25.
        if (range <= bashRange[0])
        {
            move[3] *= 1;
        }
        else if (range <= bashRange[1])
        {
            move[3] *= 0.25f;
        }
        else
            move[3] *= 0.05f;

        if (range <= thrustRange[0])
	        {
            move[2] *= 1;
            move[1] *= 1.25f;
        }
        else if (range <= thrustRange[1])
        {
            move[2] *= 0.25f;
        }
        else
            move[2] *= 0.01f;

        if(range <= slashRange[0])
        {
            move[1] *= 1;
        }
        else if(range <= slashRange[1])
        {
            move[1] *= 0.25f;
            move[0] *= 1.25f;
        }
        else
            move[1] *= 0.025f;

        if (range <= bashRange[1])
        {
            move[0] *= 0.5f;
        }
        else if(range <= chargeRange[0])
        {
            move[0] *= 1f;
            move[2] *= 1.25f;
        }
        else if (range <= chargeRange[1])
        {
            move[0] *= 0.15f;
        }
        else
        {
            move[0] *= 0.05f;
            move[2] *= 0.01f;
        }
		// Above -0.2 momentum, backward and idle are damped, and far distances favour forward (x50
		// beyond 5, x10 beyond 3.5). Otherwise forward is damped, and far distances favour
		// backward and idle.
		if (momentum > -0.2f)
		{
		    move[5] *= 0.5f;
            move[6] *= 0.5f;
            if (range > chargeRange[1])
            {
                move[0] *= 0.1f;
                move[1] *= 0.01f;
                move[2] *= 0.02f;
                move[3] *= 0;
                move[4] *= 50f;
                move[5] *= 0.1f;
            }
            else if (range > chargeRange[0])
            {
                move[0] *= 0.2f;
                move[1] *= 0.01f;
                move[2] *= 0.1f;
                move[3] *= 0;
                move[4] *= 10;
                move[5] *= 0.2f;
            }
            else
            {
                move[0] *= 0.5f;
                move[4] *= 0.2f;
                move[5] *= 0.1f;
                move[6] *= 0.15f;
            }
            if (range > thrustRange[0])
            {
                move[2] *= 0.2f;
            }
                    
		}
		else
		{
		    move[4] *= 0.1f;
            if (range > chargeRange[1])
            {
                move[0] *= 0.1f;
                move[1] *= 0.01f;
                move[2] *= 0.05f;
                move[3] *= 0;
                move[5] *= 30;
                move[6] *= 10;
            }
            else if (range > chargeRange[0])
            {
                move[0] *= 0.01f;
                move[1] *= 0.005f;
                move[2] *= 0.5f;
                move[3] *= 0;
                move[5] *= 30;
                move[6] *= 2;
            }
            else
            {
                move[5] *= 4;
                move[6] *= 0.05f;
            }
		}

        // Only the three attacks the history tracks receive prediction multipliers.
        float[] enemyMoveMultiplyer = getEnemyMoveMultiplyers();

        move[0] *= enemyMoveMultiplyer[0];
        move[1] *= enemyMoveMultiplyer[1];
        move[2] *= enemyMoveMultiplyer[2];
    
        // Bash is doubled when charge leads both slash and thrust, and halved when thrust leads
        // both.
        if (move[0] > move[1] && move[0] > move[2])
        {
            move[3] *= 2;
        }
        else if(move[2] > move[0] && move[2] > move[1])
        {
            move[3] *= 0.5f;
        }

		// Squaring sharpens differences: weights of 2 and 1 give odds of 4 to 1 instead of 2 to 1.
		for(int j = 0; j < move.Length; j++)
		{
    	    move[j] *= move[j];//approximate a squared distribution
        }
		float sum = 0;
        foreach (float prob in move)
        {
            sum += prob;
        }
        // Roulette pick that walks the cumulative weights until one exceeds the roll. Idle at
        // index 6 has no branch. If no slot is reached, for example when every weight is zero, the
        // action stays idle.
        float roll = UnityEngine.Random.value * sum;
        float result = 0;

        for (int i = 0; i < move.Length; ++i)
        {
            result += move[i];
            if (roll < result)
            {
                if (i == 0)
                {
                    action = WarriorController.Action.charge;
                }
                else if (i == 1)
                {
                    action = WarriorController.Action.slash;
                }
                else if (i == 2)
                {
                    action = WarriorController.Action.thrust;
                }
                else if (i == 3)
                {
                    action = WarriorController.Action.bash;
                }
                else if (i == 4)
                {
                    action = WarriorController.Action.forward;
                }
                else if (i == 5)
                {
                    action = WarriorController.Action.backward;
                }
                break;
            }
        }

        return action;
    }

    /// <summary>
    /// Only charge, slash and thrust enter the history; other actions are ignored. Each new entry
    /// overwrites the oldest of the six slots.
    /// </summary>
    public void RegisterMove(WarriorController.Action move)
    {
        if (move == WarriorController.Action.charge || move == WarriorController.Action.slash || move == WarriorController.Action.thrust)
        {
            enemyMoveCountIndex++;
            if (enemyMoveCountIndex >= enemyMoveCount.Length)
                enemyMoveCountIndex = 0;
            enemyMoveCount[enemyMoveCountIndex] = move;
        }
    }

    /// <summary>
    /// Returns multipliers for charge, slash and thrust based on how often the opponent used each
    /// one in the history.
    /// </summary>
    private float[] getEnemyMoveMultiplyers()
    {
        int[] sum = { 0, 0, 0 };
        float[] moveMultiply = { 1, 1, 1 };
        // Starts at 2.5 times the difficulty and shrinks by 0.75 for each history slot that is not
        // an attack; below 5 the prediction is switched off. At difficulty 2 the start is exactly
        // 5, so a single idle slot disables it, as in a fresh history.
        float amplifier = 5 * difficulty / 2;

        foreach (WarriorController.Action move in enemyMoveCount)
        {
            if (move == WarriorController.Action.charge)
                sum[0]++;
            else if (move == WarriorController.Action.slash)
                sum[1]++;
            else if (move == WarriorController.Action.thrust)
                sum[2]++;
            else
                amplifier *= 0.75f;
        }

        if (amplifier < 5)
            return new float[] { 1, 1, 1 };

        // Counts fall into the bands 0, 1-2, 3-4 and 5-6. For example, at difficulty 2 with all
        // six slots holding charge, charge ends at 0.1 x 10 = 1, slash at 0.2 x 0.1 = 0.02 and
        // thrust at 25 x 10 = 250.
        if (sum[0] <= 0)//predict if charge count is 0, counter slash and thrust
        {
            moveMultiply[1] *= 2f * amplifier;
            moveMultiply[2] *= 0.5f / amplifier;
        }
        else if (sum[0] <= 2)
        {
            moveMultiply[1] *= 1f;
            moveMultiply[2] *= 1f;
        }
        else if (sum[0] <= 4)
        {
            moveMultiply[1] *= 0.5f / amplifier;
            moveMultiply[2] *= 2f * amplifier;
        }
        else
        {
            moveMultiply[1] *= 0.2f;
            moveMultiply[2] *= 5f * amplifier;
        }

        if (sum[1] <= 0)//predict if slash count is 0, counter thrust and charge
        {
            moveMultiply[2] *= 2f * amplifier;
            moveMultiply[0] *= 0.5f / amplifier;
        }
        else if (sum[1] <= 2)
        {
            moveMultiply[2] *= 1f;
            moveMultiply[0] *= 1f;
        }
        else if (sum[1] <= 4)
        {
            moveMultiply[2] *= 0.5f / amplifier;
            moveMultiply[0] *= 2f * amplifier;
        }
        else
        {
            moveMultiply[2] *= 0.2f;
            moveMultiply[0] *= 5f * amplifier;
        }

        if (sum[2] <= 0)//predict if thrust count is 0, counter charge and slash
        {
            moveMultiply[0] *= 2f * amplifier;
            moveMultiply[1] *= 0.5f / amplifier;
        }
        else if (sum[2] <= 2)
        {
            moveMultiply[0] *= 1f;
            moveMultiply[1] *= 1f;
        }
        else if (sum[2] <= 4)
        {
            moveMultiply[0] *= 0.5f / amplifier;
            moveMultiply[1] *= 2f * amplifier;
        }
        else
        {
            moveMultiply[0] *= 0.2f / amplifier;
            moveMultiply[1] *= 5f * amplifier;
        }

        return moveMultiply;
    }
}
