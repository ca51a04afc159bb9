/*
 * Moves this object to a randomly chosen spawn point on Start and each time a collider enters its
 * trigger, or stays in it if detectTriggerStayCollision is set. Colliders whose root object is
 * named playerRootName skip the waitTime cooldown. All other calls, including the initial one from
 * Start, are rate-limited.
 */
using UnityEngine;
using ModTool.Interface;

namespace Selvivo
{
	public class RandomSpawns : ModBehaviour
	{
		[Tooltip("Empty objects indicating the spawn positions.")]
		public Transform[] spawnPoints;
		private float waitUntil;
		[Tooltip("Time to wait (sec) before switching to next spawn (to prevent spam).")]
		public float waitTime = 1f;
		public bool detectTriggerStayCollision = true;
		public string playerRootName = "Player_Human";


		void Awake()
		{
			// The seed is the current clock second, so it can only be one of 60 values.
			Random.InitState(System.DateTime.Now.Second);
		}

		void Start()
		{
			if(spawnPoints.Length < 1)
			{
				Debug.LogWarning("[RandomSpawn] No spawnpoints assigned!");
				enabled = false;
				return;
			}

			Debug.Log("[RandomSpawn] Initialized.");

			SelectRandomSpawn(null);
		}

		void OnTriggerEnter(Collider col)
		{
			SelectRandomSpawn(col);
		}

		void OnTriggerStay(Collider col)
		{
			if(detectTriggerStayCollision)
				SelectRandomSpawn(col);
		}


		/// <summary>
		/// Selects a random spawn and moves this GameObject to the new position.
		/// </summary>
		/// <param name="col">Collider.</param>
		void SelectRandomSpawn(Collider col)
		{
			// wait
			if(!(col && col.transform.root.name.Equals(playerRootName)))
			{
				// E.g. with waitTime 1, a move at 5.2s blocks further non-player moves until 6.2s.
				if(Time.time < waitUntil)
					return;

				waitUntil = Time.time + waitTime;
			}


			if(spawnPoints.Length < 1)
				return;

			// The integer overload of Random.Range excludes its upper bound, so the index stays
			// within the array.
			Transform nextSpawn = spawnPoints[Random.Range(0, spawnPoints.Length)];

			// A null array entry skips this move, and the cooldown is still consumed.
			if(!nextSpawn)
				return;

			transform.position = nextSpawn.position;
			transform.rotation = nextSpawn.rotation;
		}
	}// class
}// n space
