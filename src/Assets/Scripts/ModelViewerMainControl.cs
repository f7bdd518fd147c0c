/*
 * Holds the list of viewable models and the index of the current one. Start gives focus to the
 * initial model. The Next and Previous buttons remove focus from the current model, step the index
 * with wraparound and give focus to the new one. ModelViewCamera reads modelIndex every frame to
 * change its target. The hint text is black on a white or unrecognised background and white on
 * black or red.
 */
using UnityEngine;

public class ModelViewerMainControl : MonoBehaviour
{
	public Camera cam;

	public GameObject[] models;

	public int modelIndex;

	private void Start()
	{
		this.models[this.modelIndex].GetComponent<ModelController>().SetFocus(true);
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		if (GUI.Button(new Rect(Screen.width / 2 + 10, Screen.height - 50, 60f, 20f), "Next"))
		{
			// Focus is removed before the index changes, so only one panel and one audio source
			// stay active. Stepping past the end wraps to 0, and stepping below 0 wraps to the
			// last model.
			this.models[this.modelIndex].GetComponent<ModelController>().SetFocus(false);
			this.modelIndex++;
			if (this.modelIndex >= this.models.Length)
			{
				this.modelIndex = 0;
			}
			this.models[this.modelIndex].GetComponent<ModelController>().SetFocus(true);
		}
		if (GUI.Button(new Rect(Screen.width / 2 - 70, Screen.height - 50, 60f, 20f), "Previous"))
		{
			this.models[this.modelIndex].GetComponent<ModelController>().SetFocus(false);
			this.modelIndex--;
			if (this.modelIndex < 0)
			{
				this.modelIndex = this.models.Length - 1;
			}
			this.models[this.modelIndex].GetComponent<ModelController>().SetFocus(true);
		}
		Color contentColor;
		if (this.cam.backgroundColor == Color.white)
		{
			contentColor = Color.black;
		}
		else if (this.cam.backgroundColor == Color.black)
		{
			contentColor = Color.white;
		}
		else if (this.cam.backgroundColor == Color.red)
		{
			contentColor = Color.white;
		}
		else
		{
			contentColor = Color.black;
		}
		GUI.contentColor = contentColor;
		GUI.Label(new Rect(70f, 480f, 160f, 60f), "Mouse 1 to rotate camera\nMouse wheel to zoom");
	}
}
