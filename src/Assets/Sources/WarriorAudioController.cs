using UnityEngine;

public class WarriorAudioController : MonoBehaviour {

	public AudioClip[] clips;	// one for each AudioEvent, in its order

	public void PlaySound(AudioEvent audioEvent) {
		audio.PlayOneShot(clips[(int)audioEvent]);
	}

	// 1: blocked or light hit, 2: heavy hit
	public void SetReactionSound(int soundNum) {
		if (soundNum == 2) {
			PlaySound(AudioEvent.hit);
		}
		else {
			PlaySound(AudioEvent.block);
		}
	}
}
