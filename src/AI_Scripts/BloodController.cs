/*
 * Turns a particle emitter on for a given number of seconds and then off again, using a coroutine
 * that Bleed starts.
 */
using UnityEngine;
using System.Collections;

public class BloodController : MonoBehaviour
{
    public ParticleEmitter emitter;

    // Use this for initialization
    void Start()
    {
        emitter.emit = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Bleed(float amount)
    {
        StartCoroutine(BleedCoroutine(amount));
    }

    IEnumerator BleedCoroutine(float amount)
    {
        emitter.emit = true;
        // The amount is the bleed time in seconds; overlapping calls can switch emission off
        // early.
        yield return new WaitForSeconds(amount);
        emitter.emit = false;
    }
}
