/*
 * Makes a clickable menu entry that tints red on hover and black on leave. On click it acts on its
 * action string: it quits, loads scene 1 after recording one or two players, or slides the camera
 * between two fixed menu positions.
 */
using UnityEngine;

public class MenuItem : MonoBehaviour
{
	public string action;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Every item polls this each frame, so a Start press loads scene 1 whatever is hovered.
        if (Input.GetButtonUp("Start"))
        {
            Application.LoadLevel(1);
        }
    }

    void OnMouseEnter()
    {
        renderer.material.color = Color.red;
    }

    void OnMouseExit()
    {
        renderer.material.color = Color.black;
    }

    void OnMouseUp()
    {
		// A Back release during the click also quits, whatever the action.
		if (string.Equals(action, "exit") || Input.GetButtonUp("Back"))
		{
            Application.Quit();
        }
        else if (string.Equals(action, "versus"))
        {
			PersistentData.players = 2;
            Application.LoadLevel(1);
        }
		else if (string.Equals(action, "single"))
		{
			PersistentData.players = 1;
            Application.LoadLevel(1);
		}
        else if (string.Equals(action, "characters"))
        {
            CameraMove cameraMove = (CameraMove)(FindObjectOfType(typeof(CameraMove)));
            cameraMove.moveTo(new Vector3(409.72f, 4.066436f, 271.7888f));
        }
        else if (string.Equals(action, "back"))
        {
            CameraMove cameraMove = (CameraMove)(FindObjectOfType(typeof(CameraMove)));
            cameraMove.moveTo(new Vector3(433.8065f, 4.066437f, 251.8026f));
        }
    }
}
