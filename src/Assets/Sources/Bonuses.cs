/*
 * Holds a warrior's perk-derived values; WarriorController uses speed to scale animation and
 * movement rates.
 */
using UnityEngine;

public struct Bonuses {
	public float dominance;
	public float defense;
	public float damage;
	public float speed;
	public float glory;
	public float balance;
}
