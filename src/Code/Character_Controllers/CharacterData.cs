/*
 * Records which of two characters this object stands for and looks up that character's perk texts
 * through CharacterManager.
 */
using UnityEngine;

public class CharacterData : MonoBehaviour
{
    public enum CharacterId
    {
        One,
        Two
    };

    public CharacterId id;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

	public string getPerkDescription (int perkNum)
	{
		// The zero-based id becomes a one-based warrior number, so One maps to 1 and Two to 2;
		// perkNum indexes the perk list directly.
		return CharacterManager.GetWarriorData((int)id + 1).perks[perkNum].description;
	}

	public string getPerkFlavor (int perkNum)
	{
		return CharacterManager.GetWarriorData((int)id + 1).perks[perkNum].flavorText;
	}

    public void SetData(CharacterId id)
    {
        this.id = id;
    }
}
