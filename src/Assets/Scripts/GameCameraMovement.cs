/*
 * Moves the camera each frame according to the duel state read from DuelManager. During character
 * creation or view, and during login or account creation, it circles flyAroundCenter at a fixed
 * pitch, with yaw drifting one degree per second in opposite directions for the two groups. In
 * every other state it places the camera beside player one, turned toward a point between the
 * fighters, and shifts distance, height and aim once momentum passes 65% either way. Position and
 * rotation ease toward their targets, and a random shake set by AddShake is added on top and fades
 * each frame.
 */
using UnityEngine;

public class GameCameraMovement : MonoBehaviour {
    public Transform characterOne;
	public Transform characterTwo;
	public Transform flyAroundCenter;			// character select, create 
	
	public float cameraDistance =       3.0f;
	public float cameraHeigh =          2.0f;
	public float cameraTargetHeight =   1.5f;
	
	private float t_cameraDistance =     3.0f;
	private float t_cameraHeigh =        2.0f;
	private float t_cameraTargetHeight = 1.4f;

	private Vector3 t_camPos;

	public float moveSpeed = 2.3f; 
	public float rotateSpeed = 1.0f;
	
	private Vector3 shakeAmount;
	/// <summary>
	/// Shake shrinks by 0.6 units per second on each axis, and each axis is capped at 0.36.
	/// </summary>
	private float shakeReduction = 0.6f;
	private float maxShake = 0.36f;

	private DuelManager duelManager; 
	
	private float flyAroundX = 0f;
	private float flyAroundY = 0f;

	
	
	void Start() {
    	shakeAmount = new Vector3(0f, 0f, 0f);
		transform.LookAt(characterOne);
		duelManager = (DuelManager)FindObjectOfType(typeof(DuelManager));
		
		flyAroundX = flyAroundCenter.eulerAngles.x;
		flyAroundY = flyAroundCenter.eulerAngles.y;
		
	}
	
	void Update () {
		Vector3 targetPos = new Vector3(0, 0, 0);
		
		if(duelManager.GetGameState() == GameState.characterCreation  || duelManager.GetGameState() == GameState.characterView) {
			flyAroundX -= Time.deltaTime * 1f;
			// Min and max are equal, so the pitch is always exactly 13 degrees.
			flyAroundY = ClampAngle(flyAroundY, 13, 13);
			Quaternion targetRotation = Quaternion.Euler(flyAroundY, flyAroundX, 0);
			// The offset is rotated by the orbit rotation and the camera takes the same rotation,
			// so it always looks along its own forward direction.
			Vector3 position =targetRotation * new Vector3(-10, -1, -46) + flyAroundCenter.position;
			transform.rotation = targetRotation;
			transform.position = position;
		} else if(duelManager.GetGameState() == GameState.login  || duelManager.GetGameState() == GameState.createAccount) {
			flyAroundX += Time.deltaTime * 1f;
			flyAroundY = ClampAngle(flyAroundY, 15, 15);
			Quaternion targetRotation = Quaternion.Euler(flyAroundY, flyAroundX, 0);
			Vector3 position =targetRotation * new Vector3(0, 0, -56) + flyAroundCenter.position;
			transform.rotation = targetRotation;
			transform.position = position;
		}
		else { // other game states
			
			// Share of the fighters' distance used as a sideways offset: 0.5 normally, 0.1 at
			// +0.65 and −0.05 at +0.8, or 0.9 at −0.65 and 1.05 at −0.8.
			float directionModifier = 0.5f;
			
			float momentumPercentage = HitResolver.GetMomentum() / HitResolver.GetMomentumMax();
	
			if(momentumPercentage > 0.65f) {
				directionModifier = 0.75f - momentumPercentage;
			} else if(momentumPercentage < -0.65f) {
				directionModifier = 0.25f - momentumPercentage;
			}
	
			float distanceBetweenChars = Vector3.Distance(characterOne.position, characterTwo.position) * directionModifier;


    		float xDiff = characterTwo.position.x - characterOne.position.x;
    		float zDiff = characterTwo.position.z - characterOne.position.z;

    		// Heading of the line from player one to player two in the XZ plane, in radians.
    		double camPosDir = System.Math.Atan2(zDiff, xDiff);
    		
    		// move closer for big momentums
    		t_cameraDistance = cameraDistance;
    		if(momentumPercentage > 0.65f) {
				// Beyond 65% the camera comes closer, for example 3 × (1.6 − 0.8) = 2.4 at ±0.8.
				t_cameraDistance = cameraDistance * (1.6f - momentumPercentage); 
			} else if(momentumPercentage < -0.65f) {
				t_cameraDistance = cameraDistance * (1.6f + momentumPercentage); 
			}

    		// The camera sits this far from player one, for example with distance 3 and fighters 4
    		// apart at neutral momentum, offset 2 gives √13 ≈ 3.61.
    		double distanceBetweenFocusPoints = System.Math.Sqrt((t_cameraDistance * t_cameraDistance) + (distanceBetweenChars * distanceBetweenChars));
    		double triangleFocusBRadians = System.Math.PI - camPosDir - System.Math.Atan2(distanceBetweenChars, t_cameraDistance);
    		float newXdif = (float)(System.Math.Sin(triangleFocusBRadians) * distanceBetweenFocusPoints);
    		float newZdif = (float)(System.Math.Cos(triangleFocusBRadians) * distanceBetweenFocusPoints);

    		// new heigth based on momentum
    		t_cameraHeigh = cameraHeigh;
    		if(momentumPercentage > 0.65f) {
				// Height rises by the size of the momentum either way, for example 2 + 0.8 = 2.8
				// at ±0.8.
				t_cameraHeigh =  cameraHeigh + momentumPercentage; 
			} else if(momentumPercentage < -0.65f) {
				t_cameraHeigh = cameraHeigh - momentumPercentage; 
			}

    		t_camPos = new Vector3(newXdif, t_cameraHeigh, newZdif) + characterOne.position;
    		// Moves a moveSpeed × deltaTime fraction of the remaining gap each frame, about 4% at
    		// 60 fps, so the camera eases toward the target.
    		Vector3 newPos = Vector3.Lerp(transform.position, t_camPos, Time.deltaTime * moveSpeed); 



			Vector3 shakeModifier = new Vector3(0f, 0f, 0f);
			// add shake
			shakeModifier.x = Random.value * shakeAmount.x - (shakeAmount.x/2);
			shakeModifier.z = Random.value * shakeAmount.z - (shakeAmount.z/2);
			shakeModifier.y = Random.value * shakeAmount.y - (shakeAmount.y/2);

    		transform.position = newPos;
    		// Translate defaults to local space, so the shake follows the camera's own axes.
    		transform.Translate(shakeModifier);


			
			// Each axis fades linearly and stops at zero.
			shakeAmount.x -= shakeReduction * Time.deltaTime;
			if(shakeAmount.x < 0) shakeAmount.x = 0;
			shakeAmount.y -= shakeReduction * Time.deltaTime;
			if(shakeAmount.y < 0) shakeAmount.y = 0;
			shakeAmount.z -= shakeReduction * Time.deltaTime;
			if(shakeAmount.z < 0) shakeAmount.z = 0;


    		
    		float cameraAdjust = 0.5f;	// camera turn amount based on momentum
    		if(momentumPercentage > 0.65f) {
				// Fraction of the way from player one to player two that the camera aims at: 0.5
				// normally, 0.3 at +0.8 and 0.7 at −0.8.
				cameraAdjust = 1.1f - momentumPercentage;
			} else if(momentumPercentage < -0.65f) {
				cameraAdjust = 0.0f - momentumPercentage - 0.1f;
			}
			
			
			t_cameraTargetHeight = cameraTargetHeight;
			if(momentumPercentage > 0.65f) {
				t_cameraTargetHeight = cameraTargetHeight * (1.6f - momentumPercentage); 
			} else if(momentumPercentage < -0.65f) {
				t_cameraTargetHeight = cameraTargetHeight * (1.6f + momentumPercentage); 
			}
			
			
			targetPos = new Vector3(xDiff * cameraAdjust, t_cameraTargetHeight, zDiff * cameraAdjust) + characterOne.position;

			
			Vector3 directionVector = targetPos - transform.position;
			Quaternion destRot = Quaternion.LookRotation(directionVector);
			// Turns a rotateSpeed × deltaTime fraction toward the target each frame.
			transform.rotation = Quaternion.Lerp(transform.rotation, destRot, Time.deltaTime * rotateSpeed);
			
			
		
		}
		
	}

	public void AddShake(float strength) {
		// Strength is squared, so strength 2 adds 0.16 to x and y; AddShake never raises z.
		shakeAmount.x += strength * strength * 0.04f;
		shakeAmount.y += strength * strength * 0.04f;
		
		
		if(shakeAmount.x > maxShake) shakeAmount.x = maxShake;
		if(shakeAmount.y > maxShake) shakeAmount.y = maxShake;
		if(shakeAmount.z > maxShake) shakeAmount.z = maxShake;
	}
	
	
	/// <summary>
	/// Wraps once by 360 when the angle lies outside ±360, then clamps it into [min, max].
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}

}
