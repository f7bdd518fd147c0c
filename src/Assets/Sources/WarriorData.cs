/*
 * Plain record of one warrior: id, perks, name, level, glory, experience and creator, held by
 * value in WarriorController.
 */
using UnityEngine;

public struct WarriorData {
	public int id;
	public Perk[] perks;
	public string name;
	public int level;
	public int glory;
	public int experience;
	public string creator;
}
