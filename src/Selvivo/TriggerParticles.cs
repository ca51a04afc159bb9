/*
 * Plays every listed particle system when a collider enters the trigger, then ignores further
 * entries for delay seconds. The collider that last fired cannot fire again until it has exited.
 */
using UnityEngine;
using ModTool.Interface;

namespace Selvivo
{
	public class TriggerParticles : ModBehaviour
	{
		public ParticleSystem[] particleSystems;
		private Collider lastCollider;	// last object that triggered particles
		[Tooltip("Time (sec) to wait before trigger can be activated once more")]
		public float delay = 2f;
		private float blockCollisionUntil = 0f;


		void OnTriggerEnter(Collider col)
		{
			if(Time.time > blockCollisionUntil)
			{
				// exclude last collider
				if(lastCollider && col == lastCollider)
					return;

				blockCollisionUntil = Time.time + delay;
				lastCollider = col;

				foreach(ParticleSystem s in particleSystems)
				{
					s.Play();
				}
			}
		}

		void OnTriggerExit(Collider col)
		{
			// Clearing the collider on exit lets it fire the particles again when it re-enters.
			if(col == lastCollider)
				lastCollider = null;
		}
	}// cla
}// n space
