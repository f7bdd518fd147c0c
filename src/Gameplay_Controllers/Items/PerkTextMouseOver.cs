/*
 * Shows a perk's description and flavor text in two text meshes while the mouse is over this
 * object, and clears both when the mouse leaves.
 */
using UnityEngine;

public class PerkTextMouseOver : MonoBehaviour
{
	public int perkNumber;
	public TextMesh explanationText;
	public TextMesh flavorText;
	
	private Perk perk;


	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnMouseEnter()
    {
		// CharacterData is read from the great-grandparent transform, so this object must stay
		// exactly three levels below it.
		CharacterData characterData = transform.parent.parent.parent.GetComponent<CharacterData>();
		explanationText.text = characterData.getPerkDescription(perkNumber);
		flavorText.text = characterData.getPerkFlavor(perkNumber);
    }

    void OnMouseExit()
    {
		explanationText.text = string.Empty;
		flavorText.text = string.Empty;

    }


}
