/*
 * Toggles a quit-confirmation window each time the "Back" button is released. OnGUI draws the
 * window only while the flag is set. The window's "No" button clears the flag and its "Yes" button
 * quits the application.
 */
using UnityEngine;
public class ExitConfirmDialog : MonoBehaviour {
	
	private bool showExitDialog = false;
	private Rect exitDialogRect;
	
	
	void Start() {
		GUI.backgroundColor = Color.black;
		exitDialogRect = new Rect(Screen.width / 2 + 130, 330, 200, 90);	
	}
	
	void Update() {
       if(Input.GetButtonUp("Back")) { 
       		showExitDialog = !showExitDialog; 
       	} 
    }

	void OnGUI() {
		if(showExitDialog) {
			// GUI.Window returns the window rect, which is stored back so the next frame draws it
			// where this one left it.
			exitDialogRect = GUI.Window(0, exitDialogRect, ExitDialog, "Flee in Shame");
		}
	}
		
	void ExitDialog(int windowId) {				
		if(GUI.Button(new Rect(20, 25, 160, 20), "No, thanks")) { 
			showExitDialog = false; 
		} else if(GUI.Button(new Rect(20, 55, 160, 20), "Yes, please")) { 
			Application.Quit();  
		}									
	}	
}
