/*
 * Swaps the character ids of two characters on click, and switches its own shader between the
 * cached bwtoon and Bumped Diffuse shaders as the mouse enters and leaves.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour
{
    public GameObject playerOne, playerTwo;
    private Shader shaderBw;
    private Shader shaderBumped;

    // Use this for initialization
    void Start()
    {
        shaderBw = Shader.Find("bwtoon");
        shaderBumped = Shader.Find("Bumped Diffuse");
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseEnter()
    {
        renderer.material.shader = shaderBumped;
    }

    void OnMouseExit()
    {
        renderer.material.shader = shaderBw;
    }

    void OnMouseUp()
    {
        // Both ids are read before either SetData call, so the second call still gets the first
        // character's old id.
        var playerOneId = playerOne.GetComponent<CharacterData>().id;
        var playerTwoId = playerTwo.GetComponent<CharacterData>().id;

        playerOne.GetComponent<CharacterData>().SetData(playerTwoId);
        playerTwo.GetComponent<CharacterData>().SetData(playerOneId);
    }
}
