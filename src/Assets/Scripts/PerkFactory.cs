/*
 * Holds every perk in a static table keyed by id, filled once by CreatePerks, and hands them out
 * by id or by name, with perk 0, No Perk, for anything unknown. Add turns each perk's trailing
 * arguments into three parallel arrays of effect type, strength and condition. perkGroups lists
 * the ids each creation slot offers and the level-up pool; GetRandomPerks draws an opponent's
 * perks from them, and IsAllowed keeps level-up draws to perks not yet owned, outside the groups
 * already held and with their preconditions met.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerkFactory
{
	// 0: clans, 1: upbringing, 2: religions (the three creation slots), 3: level-up perks
	public static int[][] perkGroups = new int[][] {
		new int[] {1, 2, 3, 4},
		new int[] {5, 6, 7, 8},
		new int[] {56, 57},
		new int[] {9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25}
	};

	/// <summary>
	/// Its initializer runs CreatePerks, which sets this field itself first, because every Add
	/// writes through it before the initializer has returned.
	/// </summary>
	private static Dictionary<int, Perk> perks = CreatePerks();

	private static Dictionary<int, Perk> CreatePerks()
	{
		perks = new Dictionary<int, Perk>();
		// Perk 0 carries no effects and is what lookups and empty slots fall back on.
		Add(0, 0, 0, "No Perk", "An empty perk slot", "Glory is yet to be won.", new int[0]);

		Add(1, 0, 0, "Clan of the Elk", "Speed +10%", "Swift as the elk of the northern woods.", new int[0],
			Perk.EffectType.Speed, 0.1f, Perk.ConditionType.always);
		Add(2, 0, 0, "Clan of the Bear", "Damage +1, defense +1 against kin", "The bear guards its own.", new int[0],
			Perk.EffectType.Damage, 1f, Perk.ConditionType.always, Perk.EffectType.Defense, 1f, Perk.ConditionType.clan_same);
		Add(3, 0, 0, "Clan of the Eagle", "Dominance +0.5 against other clans", "The eagle looks down on all others.", new int[0],
			Perk.EffectType.Dominance, 0.5f, Perk.ConditionType.clan_other);
		Add(4, 0, 0, "Clanless", "Balance +0.2", "No kin to mourn him, no kin to shame.", new int[0],
			Perk.EffectType.Balance, 0.2f, Perk.ConditionType.always);

		Add(5, 1, 0, "Berserker", "Damage +1 when charging", "He bit his shield and ran.", new int[0],
			Perk.EffectType.Damage, 1f, Perk.ConditionType.charge);
		Add(6, 1, 0, "Swordsman", "Damage +1 when slashing", "Raised with a blade in hand.", new int[0],
			Perk.EffectType.Damage, 1f, Perk.ConditionType.slash);
		Add(7, 1, 0, "Spearman", "Damage +1 when thrusting", "The spear reaches where the sword cannot.", new int[0],
			Perk.EffectType.Damage, 1f, Perk.ConditionType.thrust);
		Add(8, 1, 0, "Shield-bearer", "Dominance +1 when bashing", "A shield is a weapon too.", new int[0],
			Perk.EffectType.Dominance, 1f, Perk.ConditionType.bash);

		Add(56, 0, 0, "Christian", "Defense +0.5 against pagans", "The White Christ shields his own.", new int[0],
			Perk.EffectType.Defense, 0.5f, Perk.ConditionType.vs_pagan);
		Add(57, 0, 0, "Pagan", "Damage +0.5 against christians", "Odin wants the blood of the cross-worshippers.", new int[0],
			Perk.EffectType.Damage, 0.5f, Perk.ConditionType.vs_christian);

		Add(9, 1, 0, "Thick Skin", "Defense +1", "Years at sea have hardened him.", new int[0],
			Perk.EffectType.Defense, 1f, Perk.ConditionType.always);
		// Its preconditions hold 9, so IsAllowed offers it only to a warrior who already owns
		// Thick Skin.
		Add(10, 3, 0, "Iron Hide", "Defense +1 more", "Blades bounce off him.", new int[] {9},
			Perk.EffectType.Defense, 1f, Perk.ConditionType.always);
		Add(11, 2, 0, "Fleet Foot", "Speed +15%", "He dances around his foes.", new int[0],
			Perk.EffectType.Speed, 0.15f, Perk.ConditionType.always);
		Add(12, 1, 0, "Steady", "Balance +0.3", "Hard to push, harder to topple.", new int[0],
			Perk.EffectType.Balance, 0.3f, Perk.ConditionType.always);
		Add(13, 2, 0, "Second Wind", "Recovers from broken in 4 seconds", "Just when they think he is done.", new int[0],
			Perk.EffectType.Recovery, 4f, Perk.ConditionType.always);
		Add(14, 2, 0, "Stubborn", "Harder to overturn", "He does not give up the upper hand.", new int[0],
			Perk.EffectType.Overturn_protection, 1f, Perk.ConditionType.always);
		Add(15, 3, 0, "Reversal", "Overturns come easier", "Every retreat is a trap.", new int[] {14},
			Perk.EffectType.Overturn, 1f, Perk.ConditionType.always);
		// Fury and Calm share perk group 1 and the two glory perks group 2, so HasPerkInGroup lets
		// a warrior own only one of each pair.
		Add(16, 2, 1, "Fury", "Damage +2 when losing", "Pain only makes him angrier.", new int[0],
			Perk.EffectType.Damage, 2f, Perk.ConditionType.losing);
		Add(17, 1, 2, "Fortune's Favour", "Random glory bonus", "The Norns smile on him, some days.", new int[0],
			Perk.EffectType.Glory, -1f, Perk.ConditionType.always);
		Add(18, 2, 2, "Glory Hound", "Glory +25%", "Songs will be sung of him.", new int[0],
			Perk.EffectType.Glory, 0.25f, Perk.ConditionType.always);
		Add(19, 1, 1, "Calm", "Defense +1 when even", "A still mind reads every blow.", new int[0],
			Perk.EffectType.Defense, 1f, Perk.ConditionType.neutral);
		Add(20, 2, 0, "Pressing", "Dominance +1 when winning", "Never let them breathe.", new int[0],
			Perk.EffectType.Dominance, 1f, Perk.ConditionType.winning);
		Add(21, 4, 0, "Last Stand", "Defense +2 when broken", "Cornered, he is at his most dangerous.", new int[] {13},
			Perk.EffectType.Defense, 2f, Perk.ConditionType.broken);
		Add(22, 1, 0, "Quick Start", "Speed +20% in the first 15 seconds", "First to the fight.", new int[0],
			Perk.EffectType.Speed, 0.2f, Perk.ConditionType.early);
		Add(23, 3, 0, "Kinslayer", "Damage +1 against kin", "Blood feuds run deepest.", new int[0],
			Perk.EffectType.Damage, 1f, Perk.ConditionType.clan_same);
		Add(24, 2, 0, "Charger", "Speed +5% when charging", "He closes the distance in a heartbeat.", new int[0],
			Perk.EffectType.Speed, 0.05f, Perk.ConditionType.charge);
		Add(25, 5, 0, "Legend", "Damage +1, dominance +1", "The skalds already know his name.", new int[] {20},
			Perk.EffectType.Damage, 1f, Perk.ConditionType.always, Perk.EffectType.Dominance, 1f, Perk.ConditionType.always);
		return perks;
	}

	// effects: triples of effect type, strength and condition
	private static void Add(int perkId, int level, int perkGroup, string name, string description, string flavorText, int[] preconditions, params object[] effects)
	{
		Perk perk = new Perk();
		perk.perkId = perkId;
		perk.level = level;
		perk.perkGroup = perkGroup;
		perk.name = name;
		perk.description = description;
		perk.flavorText = flavorText;
		perk.preconditions = preconditions;
		// Integer division drops a trailing incomplete triple; seven arguments make two effects.
		perk.effectTypes = new Perk.EffectType[effects.Length / 3];
		perk.effectStrengths = new float[effects.Length / 3];
		perk.conditions = new Perk.ConditionType[effects.Length / 3];
		for(int i = 0; i < effects.Length / 3; i++)
		{
			perk.effectTypes[i] = (Perk.EffectType)effects[i * 3];
			// The strength must be passed as a float, such as 1f; a boxed int fails the unboxing
			// cast.
			perk.effectStrengths[i] = (float)effects[i * 3 + 1];
			perk.conditions[i] = (Perk.ConditionType)effects[i * 3 + 2];
		}
		// A repeated id replaces the earlier perk.
		perks[perkId] = perk;
	}

	public static Perk GetPerk(int perkId)
	{
		// An id not in the table gives perk 0 rather than an exception.
		if(!perks.ContainsKey(perkId))
			return perks[0];
		return perks[perkId];
	}

	public static Perk GetPerk(string name)
	{
		// A linear search over all perks; the first with the exact name wins, and none gives perk
		// 0.
		foreach(Perk perk in perks.Values)
		{
			if(perk.name == name)
				return perk;
		}
		return perks[0];
	}

	// true when perks holds another perk of the same perk group (0 is no group)
	public static bool HasPerkInGroup(int perkId, int perkGroup, Perk[] perks)
	{
		if(perkGroup == 0)
			return false;
		foreach(Perk perk in perks)
		{
			// The perk's own id is skipped, so a perk never counts as its own rival.
			if(perk.perkGroup == perkGroup && perk.perkId != perkId)
				return true;
		}
		return false;
	}

	// An opponent's perks: the three starting slots as far as count reaches, then count - 3 level-up perks.
	public static Perk[] GetRandomPerks(int count)
	{
		List<Perk> list = new List<Perk>();
		for(int slot = 0; slot < 3; slot++)
		{
			// Slots past count take No Perk, so the array is at least three long: count 2 gives a
			// clan, an upbringing and No Perk, and count 5 adds two level-up perks.
			if(slot < count)
				list.Add(GetPerk(RandomItem(new List<int>(perkGroups[slot]))));
			else
				list.Add(GetPerk(0));
		}
		for(int i = 3; i < count; i++)
		{
			List<int> allowed = new List<int>();
			foreach(int perkId in perkGroups[3])
			{
				if(IsAllowed(GetPerk(perkId), list))
					allowed.Add(perkId);
			}
			// When no level-up perk is allowed the draw stops, so the array can come out shorter
			// than count.
			if(allowed.Count == 0)
				break;
			list.Add(GetPerk(RandomItem(allowed)));
		}
		return list.ToArray();
	}

	private static bool IsAllowed(Perk perk, List<Perk> owned)
	{
		// Three tests in turn: no other perk of its group owned, every precondition owned (Iron
		// Hide needs Thick Skin), and not owned already.
		if(HasPerkInGroup(perk.perkId, perk.perkGroup, owned.ToArray()))
			return false;
		foreach(int pre in perk.preconditions)
		{
			if(!owned.Exists(p => p.perkId == pre))
				return false;
		}
		return !owned.Exists(p => p.perkId == perk.perkId);
	}

	private static int RandomItem(List<int> items)
	{
		// Random.value may return 1.0, which would index one past the end; with four items it
		// gives 4, clamped to 3.
		return items[System.Math.Min((int)(Random.value * items.Count), items.Count - 1)];
	}
}
