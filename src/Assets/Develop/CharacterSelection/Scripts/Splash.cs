/*
 * Runs a timed splash sequence. Until splashTime the logo shrinks from a large centred rectangle,
 * then the presents texture appears and shrinks while the logo fades out. After splashTime the
 * camera background brightens and presents fades. OnGUI later turns on isLoading, which makes
 * Update load "Camp" once it has streamed.
 */
using UnityEngine;

public class Splash : MonoBehaviour {

	public float splashTime = 5f;
	private float logoMoveSpeed1 = 1;
	private float logoMoveSpeed2 = 1;
	private float logoMoveTime = 0.2f;

	private float presentsInTime = 2f; // time presents enters
	/// <summary>
	/// These speed fields are the velocities SmoothDamp updates by ref, so they must persist
	/// between frames.
	/// </summary>
	private float presentsMoveSpeed1 = 1;
	private float presentsMoveSpeed2 = 1;
	public float presentsMoveTime = 0.2f;

	public GUITexture logo; 
	public GUITexture presents;
	public bool isLoading;

	Rect logoSize1;
	Rect logoSize2;
	Rect presentsSize1;
	Rect presentsSize2;

	/////////////////////////////
	void Start ()
	{
		// Each inset's x and y are minus half its width and height, so the image stays centred on
		// the texture's position.
		logoSize1 = new Rect(-900f, -450f, 1800f, 900f);
		logoSize2 = new Rect(-250f, -125f, 500f, 250f);
		presentsSize1 = new Rect(-256f, -256f, 512f, 512f);
		presentsSize2 = new Rect(-128f, -128f, 256f, 256f);
		logo.pixelInset = logoSize1;
		presents.pixelInset = presentsSize1;
	}
	
	/////////////////////////////
	void Update ()
	{
		if(Time.time > splashTime) {
			// Lerp clamps t, so with splashTime 5 the background is mid grey at 6s and white from
			// 7s.
			Camera.main.backgroundColor = Color.Lerp(Color.black, Color.white, (Time.time - splashTime)/ 2f);
			Color c1 = presents.color;
			c1.a = Mathf.Lerp(1, 0, Time.time - splashTime);
			presents.color = c1;
			
			if(isLoading == true) {
				if(Application.GetStreamProgressForLevel("Camp") >= 0.9999f) {
					Application.LoadLevel("Camp");
				}
			}
		} else {
			float x1 = Mathf.SmoothDamp(logo.pixelInset.width, logoSize2.width, ref logoMoveSpeed1, logoMoveTime);
			float y1 = Mathf.SmoothDamp(logo.pixelInset.height, logoSize2.height, ref logoMoveSpeed2, logoMoveTime);
			logo.pixelInset = new Rect(-x1/2, -y1/2, x1, y1);
			
			// Presents appears at 2.9s, when the logo's alpha is already Lerp(1,0,0.9)=0.1; it
			// reaches 0 at 3s.
			if(Time.time > presentsInTime + 0.9f) {
				presents.enabled = true;
				
				float x2 = Mathf.SmoothDamp(presents.pixelInset.width, presentsSize2.width, ref presentsMoveSpeed1, presentsMoveTime);
				float y2 = Mathf.SmoothDamp(presents.pixelInset.height, presentsSize2.height, ref presentsMoveSpeed2, presentsMoveTime);
				presents.pixelInset = new Rect(-x2/2, -y2/2, x2, y2);
				
				Color c1 = logo.color;
				c1.a = Mathf.Lerp(1, 0, Time.time - presentsInTime);
				logo.color = c1;
			} else {
				presents.enabled = false;

			}
		}
	}

	/////////////////////////////
	void OnGUI()
	{
		GUI.color = Color.red;
		
		// With splashTime 5, loading starts at 6.9s.
		if(Time.time > splashTime + 1.9f) {
			isLoading = true;
		}
		
		if(isLoading == true) {
			// A stream progress of 0.456 shows as 46%.
			int progress = Mathf.RoundToInt(Application.GetStreamProgressForLevel(1) * 100);
			GUI.Label(new Rect(275f, 550f, 200f, 30f), "Loading, please wait... " + progress + "%");
		}
	}
}
