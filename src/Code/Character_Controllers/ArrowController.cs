using UnityEngine;

public class ArrowController : MonoBehaviour
{
    public GameObject playerOne, playerTwo;
    private Shader shaderBw = Shader.Find("bwtoon");
    private Shader shaderBumped = Shader.Find("Bumped Diffuse");

    // Use this for initialization
    void Start()
    {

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
        var playerOneId = playerOne.GetComponent<CharacterData>().id;
        var playerTwoId = playerTwo.GetComponent<CharacterData>().id;

        playerOne.GetComponent<CharacterData>().SetData(playerTwoId);
        playerTwo.GetComponent<CharacterData>().SetData(playerOneId);
    }
}
