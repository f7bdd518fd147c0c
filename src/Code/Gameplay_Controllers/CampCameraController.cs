/*
 * Eases the camera each frame toward a target chosen from the shared game state, with a speed for
 * each state. Character creation, death, credits and the menu fadeout each set a target and speed,
 * and the fadeout reuses the credits position.
 */
using UnityEngine;

public class CampCameraController : MonoBehaviour
{
    Vector3 t_camPos;
    float moveSpeed;

    public Vector3 deathPosition = new Vector3(-5.578705f, 1.021019f, -36.6978f);
    public Vector3 creationsPosition = new Vector3(-25, 1.6f, -28.6f);
    public Vector3 creditsPosition = new Vector3(-31.17f, 41.27f, -48.955f);
    public float moveSpeedCreation = 0.5f;
    public float moveSpeedDeath = 0.5f;
	public float moveSpeedCredits = 0.25f;
    public float moveSpeedFadeout = 2.0f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (PersistentData.gameState == GameState.characterCreation)
        {
            moveSpeed = moveSpeedCreation;
            t_camPos = creationsPosition;
        }
        else if (PersistentData.gameState == GameState.dead)
        {
            moveSpeed = moveSpeedDeath;
            t_camPos = deathPosition;
        }
        else if (PersistentData.gameState == GameState.credits)
        {
            moveSpeed = moveSpeedCredits;
            t_camPos = creditsPosition;
        }
        else if (PersistentData.gameState == GameState.fadeOutOfMenu)
        {
            moveSpeed = moveSpeedFadeout;
            t_camPos = creditsPosition;
        }
        else
        {
            // In any other state the target is the current position, so the camera holds still
            // while moveSpeed keeps its last value.
            t_camPos = transform.position;
        }
        // Each frame covers deltaTime*moveSpeed of the remaining gap. For example, a speed of 0.5
        // and a 0.02 s frame move it 1% closer, so it slows near the target.
        transform.position = Vector3.Lerp(transform.position, t_camPos, Time.deltaTime * moveSpeed);

    }
}
