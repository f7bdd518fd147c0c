/*
 * Orbits the camera around the model that ModelViewerMainControl has selected. Update copies the
 * controller's index into the static targetIndex. LateUpdate applies mouse-wheel zoom within
 * zoomMin to zoomMax and drag rotation while mouse button 1 is held, then places the camera zoom
 * units back along its view direction from the target. OnGUI adds buttons for the snow emitter and
 * for cycling the background colour.
 */
using UnityEngine;

public class ModelViewCamera : MonoBehaviour
{
	private float x;
	private float y;
	private bool button1Down;
	public float distance = 5f;
	public float xSpeed = 2f;
	public float ySpeed = 2f;
	public float zoomSpeed = 5f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	public float zoomMin = 1f;
	public float zoomMax = 15f;
	private float zoom;
	public ModelViewerMainControl controller;
	private GameObject[] targets;
	public static int targetIndex = 0;
	public ParticleEmitter snow;

	private void Start()
	{
		// The same array object as the controller's models, so the indices match.
		this.targets = this.controller.models;
		// Yaw is taken from the Euler y angle and pitch from the Euler x angle.
		Vector2 angles = this.transform.eulerAngles;
		this.x = angles.y;
		this.y = angles.x;
		if (this.rigidbody)
		{
			this.rigidbody.freezeRotation = true;
		}
		this.zoom = this.distance;
		Quaternion rotation = Quaternion.Euler(this.y, this.x, 0f);
		// With an identity rotation, zoom 5 and the target at the origin, the camera sits at
		// (0,0,-5).
		Vector3 position = rotation * new Vector3(0f, 0f, -this.zoom) + this.targets[targetIndex].transform.position;
		this.transform.rotation = rotation;
		this.transform.position = position;
	}
	
	private void Update()
	{
		targetIndex = controller.modelIndex;
	}
	
	private void LateUpdate()
	{
		if (Input.GetButtonDown("Mouse Button 1"))
		{
			this.button1Down = true;
		}
		if (Input.GetButtonUp("Mouse Button 1"))
		{
			this.button1Down = false;
		}
		if (this.targets[targetIndex])
		{
			// Scrolling forward reduces zoom and moves the camera closer. For example, zoom 2 with
			// a scroll of 0.4 gives 0, which is then clamped up to 1.
			this.zoom -= Input.GetAxis("Mouse Scrollwheel") * this.zoomSpeed;
			if (this.zoom > this.zoomMax)
			{
				this.zoom = this.zoomMax;
			}
			if (this.zoom < this.zoomMin)
			{
				this.zoom = this.zoomMin;
			}
		}
		if (this.targets[targetIndex] && this.button1Down)
		{
			// The 0.002 factor scales the raw mouse axes. Pitch is then held within yMinLimit and
			// yMaxLimit, which default to -20 and 80.
			this.x += Input.GetAxis("Mouse X") * this.xSpeed * 0.002f;
			this.y -= Input.GetAxis("Mouse Y") * this.ySpeed * 0.002f;
			this.y = ClampAngle(this.y, this.yMinLimit, this.yMaxLimit);
		}
		Quaternion rotation = Quaternion.Euler(this.y, this.x, 0f);
		Vector3 position = rotation * new Vector3(0f, 0f, -this.zoom) + this.targets[targetIndex].transform.position;
		this.transform.rotation = rotation;
		this.transform.position = position;
	}
	
	/// <summary>
	/// Brings the angle back by 360 once if it is outside ±360, then clamps it. For example, 370
	/// becomes 10 and is then clamped to the limits.
	/// </summary>
	private static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
		{
			angle += 360f;
		}
		if (angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}
	
	private void OnGUI()
	{
		string str = "Snow ";
		if (this.snow.emit)
		{
			str += " off";
		}
		else
		{
			str += " on";
		}
		if (GUI.Button(new Rect(Screen.width - 170, 50, 120, 20), str))
		{
			this.snow.emit = !this.snow.emit;
		}
		// Cycles white, then black, then red, then back to white. Any other colour resets to
		// black.
		if (GUI.Button(new Rect(Screen.width - 170, 80, 120, 20), "Background color"))
		{
			if (this.camera.backgroundColor == Color.white)
			{
				this.camera.backgroundColor = Color.black;
			}
			else if (this.camera.backgroundColor == Color.black)
			{
				this.camera.backgroundColor = Color.red;
			}
			else if (this.camera.backgroundColor == Color.red)
			{
				this.camera.backgroundColor = Color.white;
			}
			else
			{
				this.camera.backgroundColor = Color.black;
			}
		}
	}
}
