/*
 * Random test opponent: while isAI is set, it rolls a new action every frame for the
 * WarriorController on the same object and queues it through SetAction.
 */
using UnityEngine;

public class TestAIController : MonoBehaviour {

	WarriorController mainScript;
	public bool isAI = true;

	void Start () {
		mainScript = GetComponent<WarriorController>();
	}
	
	// Update is called once per frame
	void Update () {
		if (isAI) {
			mainScript.SetAction(getAiAction ());
		}
	}
	
	/// <summary>
	/// Cumulative thresholds on one uniform roll: forward 2.5%, backward 2.5%, thrust, slash and
	/// charge 5% each, bash 2%, idle the remaining 78%. Idle clears the queue, so a rolled action
	/// runs only if WarriorController's Update starts it before the next roll replaces it.
	/// </summary>
	private WarriorController.Action getAiAction() {
		float rand = Random.value;
		WarriorController.Action nextAction;
		if (rand < 0.025f) {
			nextAction = WarriorController.Action.forward;
		}
		else if (rand < 0.05f) {
			nextAction = WarriorController.Action.backward;
		}
		else if (rand < 0.1f) {
			nextAction = WarriorController.Action.thrust;
		}
		else if (rand < 0.15f) {
			nextAction = WarriorController.Action.slash;
		}
		else if (rand < 0.2f) {
			nextAction = WarriorController.Action.charge;
		}
		else if (rand < 0.22f) {
			nextAction = WarriorController.Action.bash;
		}
		else {
			nextAction = WarriorController.Action.idle;
		}
		return nextAction;
	}
}
