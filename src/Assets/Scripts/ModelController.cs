/*
 * Shows a showcase panel for one model, with its name, short description, author and one button
 * per animation, but only while the model has focus. SetFocus switches the panel and the attached
 * audio together. Start calls the virtual setAnimationSpeeds hook, which subclasses override.
 */
using System;
using UnityEngine;

public class ModelController : MonoBehaviour
{
	public GameObject model;

	public Camera cam;

	public string modelName;

	public string modelDescriptionShort;

	public string author;

	/// <summary>
	/// This array is parallel to animationNames: button i shows animationNames[i] and plays
	/// animations[i], so animationNames must be at least as long as animations.
	/// </summary>
	public string[] animations;

	public string[] animationNames;

	private bool hasFocus;

	private void Start()
	{
		this.setAnimationSpeeds();
		this.cam.backgroundColor = Color.black;
	}
	
	private void Update()
	{
	}
	
	private void OnGUI()
	{
		if (this.hasFocus)
		{
			GUI.contentColor = new Color(1f, 0.1f, 0.1f);
			GUI.Box(new Rect(50f, 20f, 200f, 540f), this.modelName);
			GUI.contentColor = Color.white;
			GUI.Label(new Rect(70f, 40f, 160f, 40f), this.modelDescriptionShort);
			GUI.Label(new Rect(70f, 95f, 160f, 20f), this.author);
			for (int i = 0; i < this.animations.Length; i++)
			{
				if (GUI.Button(new Rect(70f, 125 + i * 30, 160f, 20f), this.animationNames[i]))
				{
					this.model.animation.Play(this.animations[i]);
				}
			}
		}
	}
	
	protected virtual void setAnimationSpeeds()
	{
	}
	
	public void SetFocus(bool focus)
	{
		this.hasFocus = focus;
		// Audio errors are caught and only printed, so the focus change still takes effect.
		try
		{
			if (this.hasFocus)
			{
				this.audio.Play();
			}
			else
			{
				this.audio.Stop();
			}
		}
		catch (Exception ex)
		{
			print(ex.StackTrace);
		}
	}
}
