/*
 * Names the sound events a warrior's audio can be asked to play, among them the death and wilhelm
 * cues.
 */
using UnityEngine;

public enum AudioEvent {block, attack, death, pushed, move, hit, wilhelm};
