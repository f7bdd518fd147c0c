/*
 * Each frame, hides the mesh of the left or right wall while the camera is within 4.5 units of
 * that wall's position, and shows it again otherwise. Only the MeshRenderer is toggled; the wall
 * objects stay active.
 */
using UnityEngine;
public class HarborController : MonoBehaviour {
	
	public Transform gameCamera;
	public GameObject wallLeft;
	public GameObject wallRight;
	

	void Start() {
		
	}
	
	void Update() {
		
		if(Vector3.Distance(gameCamera.position, wallLeft.transform.position) < 4.5f) {
			wallLeft.GetComponent<MeshRenderer>().enabled = false;
		} else {
			wallLeft.GetComponent<MeshRenderer>().enabled = true;
		}
		
		if(Vector3.Distance(gameCamera.position, wallRight.transform.position) < 4.5f) {
			wallRight.GetComponent<MeshRenderer>().enabled = false;
		} else {
			wallRight.GetComponent<MeshRenderer>().enabled = true;
		}
		
	}
	
}
