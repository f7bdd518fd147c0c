/*
 * A model controller for the warrior. It restarts "idle" whenever no clip is playing and sets
 * playback speed multipliers for named clips at Start.
 */
using UnityEngine;

public class WarriorModelController : ModelController
{
	private void Update()
	{
		if (!this.model.animation.isPlaying)
		{
			this.model.animation.Play("idle");
		}
	}

	protected override void setAnimationSpeeds()
	{
		// Each clip named here must exist on the model's Animation component.
		this.model.animation["thrust"].speed = 1.75f;
		this.model.animation["forward"].speed = 1.85f;
		this.model.animation["backward"].speed = 1.782f; 
		this.model.animation["forward_broken"].speed = 2.95f;
		this.model.animation["backward_broken"].speed = 2.05f;
		this.model.animation["block"].speed = 1.5f;
		this.model.animation["retreat"].speed = 2.2f;
		this.model.animation["recoil"].speed = 1.6f;
		this.model.animation["slash"].speed = 2.5f;
		this.model.animation["charge"].speed = 1.5f;
		this.model.animation["bash"].speed = 1.8f;
		this.model.animation["death"].speed = 1.3f;
	}
}
