/*
 * Drives one warrior each frame, using keyboard and controller input or an AIController, but only
 * while the warrior is alive and the duel manager reports the playing state. Start picks the mode
 * once: the inspector flag isAI is kept only when PersistentData.players is 1, so in a two-player
 * session both warriors are controlled by people. In the AI mode a new action is requested only
 * when the warrior is idle.
 */
using UnityEngine;

public class PlayerWarriorController : MonoBehaviour {

	public bool isAI;

	WarriorController mainScript;
	AIController aiController;
	PerkManager perkManager;
	DuelManager duelManager;
	
	void Start ()
	{
		mainScript = GetComponent<WarriorController>();
		duelManager = (DuelManager) GameObject.FindObjectOfType(typeof(DuelManager));
		isAI = isAI && PersistentData.players == 1;	// a second player plays by the keyboard
		
		if(isAI == true) {
			aiController = new AIController(mainScript);
			print(aiController);
		}
	}
	
	void Update ()
	{
		if(mainScript.IsAlive() == true && duelManager.GetGameState() == GameState.playing) {
			if(isAI == false) {
				setPlayerAction();
			} else {
				// The AI is initialized on its first playing frame rather than in Start.
				if(aiController.initialized == false) {
					aiController.initialize();
				}
				setAIAction();
			}
		}
	}
	
	void setPlayerAction ()
	{
		WarriorController.Action action =  WarriorController.Action.idle;
		
		// Buttons are checked in priority order, so slash and thrust pressed on the same frame
		// give slash. The move axis counts only beyond ±0.5, and player two's axis signs map the
		// other way round from player one's.
		if(mainScript.playerNum == 1) {

			if(Input.GetButtonDown("Slash")) {
				action = WarriorController.Action.slash;
			} else if(Input.GetButtonDown("Thrust")) {
				action = WarriorController.Action.thrust;
			} else if(Input.GetButtonDown("Charge")) {
				action = WarriorController.Action.charge;
			} else if(Input.GetButtonDown("Bash")) {
				action = WarriorController.Action.bash;
			} else if(Input.GetAxis("Move") > 0.5f) {
				action = WarriorController.Action.forward;
			} else if(Input.GetAxis("Move") < -0.5f) {
				action = WarriorController.Action.backward;
			}
		
		} else if(mainScript.playerNum == 2) {

			if(Input.GetButtonDown("SlashP2")) {
				action = WarriorController.Action.slash;
			} else if(Input.GetButtonDown("ThrustP2")) {
				action = WarriorController.Action.thrust;
			} else if(Input.GetButtonDown("ChargeP2")) {
				action = WarriorController.Action.charge;
			} else if(Input.GetButtonDown("BashP2")) {
				action = WarriorController.Action.bash;
			} else if(Input.GetAxis("MoveP2") > 0.5f) {
				action = WarriorController.Action.backward;
			} else if(Input.GetAxis("MoveP2") < -0.5f) {
				action = WarriorController.Action.forward;
			}
		
		}

		// An idle frame sends nothing, so an action already under way is not replaced.
		if(action != WarriorController.Action.idle) {
			mainScript.SetAction(action);
		}
	}
	
	void setAIAction ()
	{
		if(mainScript.GetState() == WarriorController.CharacterState.idle)
		{
			if(aiController == null) {
				aiController = new AIController(mainScript);
			} else {
				mainScript.SetAction(aiController.GetAction());
			}
		}
	}
	
	/// <summary>
	/// Passes an observed move to the AI, which exists only when isAI held in Start.
	/// </summary>
	public void RegisterMoveForAi (WarriorController.Action action)
	{
		aiController.RegisterMove(action);
	}
}
