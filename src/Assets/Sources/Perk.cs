/*
 * Describes a perk as plain data: id, display texts and level, effect types with strengths,
 * condition types, precondition integers and a group number. Reward separately lists named match
 * outcomes.
 */
using UnityEngine;

public enum Reward {
	Victory, Flawless, Quick, Accuracy, Recovered, Overturn, Battle, BackAndForth
};

public struct Perk {
	public int perkId;
	public string name;
	public int level;
	public string description;
	public string flavorText;
	
	
	
	public enum EffectType { Dominance, Damage, Defense, Speed, Glory, Recovery, Overturn_protection, Overturn, Balance };
	public enum ConditionType { always, charge, slash, thrust, bash, vs_charge, vs_slash, vs_thrust, losing, winning, neutral, vs_christian, vs_pagan,
		clan_other, clan_same, broken, early
	};
	public EffectType[] effectTypes;
	public float[] effectStrengths;
	public ConditionType[] conditions;
	public int[] preconditions;
	public int perkGroup;
}
