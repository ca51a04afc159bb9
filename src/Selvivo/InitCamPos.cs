/*
 * Holds the main camera at the position and rotation of a given transform for a short time after
 * the scene starts. Start checks that both transforms exist, disables the component if either is
 * missing, and records the start and turnoff times. Once waitStart seconds have passed, the pose
 * is applied in both Update and LateUpdate, so it overrides camera moves made in other scripts'
 * Update calls. Pinning stops at the first key, axis or joystick button input, or at the turnoff
 * time, but never within the first second after Start.
 */
using UnityEngine;
using ModTool.Interface;

namespace Selvivo
{
	public class InitCamPos : ModBehaviour
	{
		[Tooltip("Seconds to wait before starting to set cam pos")]
		[Range(0f, float.MaxValue)]
		public float waitStart = 1f;
		[Tooltip("Turn off this script after x seconds (if no user input until then)")]
		[Range(0f, float.MaxValue)]
		public float timeTurnoff = 10f;
		[Tooltip("Transform used to determine initial camera position")]
		public Transform initialCamPos;

		private bool running;
		private Transform cam;	// target
		private float time_start;
		private float time_turnoff;



		void Start()
		{
			running = true;

			if(!initialCamPos)
			{
				Debug.Log("[InitCamPos] No initial camera position set.");
				running = false;
			}

			cam = Camera.main ? Camera.main.transform : null;
			if(!cam)
			{
				Debug.Log("[InitCamPos] Failed to find main camera!");
				running = false;
			}


			if(!running)
				enabled = false;	// deactivate this script

			time_start = Time.time;
			// Absolute turnoff moment, e.g. Start at 3s with timeTurnoff 10 gives 13s.
			time_turnoff = time_start + timeTurnoff;
		}

		void Update()
		{
			if(AnyInputGiven() || Time.time > time_turnoff)
			{
				// Both stop conditions are ignored during the first second after Start, so with
				// timeTurnoff 0.5 the camera is still held until just past 1s.
				if(Time.time > time_start + 1f)
				{
					enabled = running = false;
					return;
				}
			}
			
			SetCamPosAndRot();
		}


		bool AnyInputGiven()
		{
			// The axes count only when positive, so pushing Vertical downward does not stop the
			// pinning.
			bool input = Input.anyKeyDown || (Input.GetAxis("Submit") > 0) || (Input.GetAxis("Vertical") > 0) || (Input.GetAxis("Fire1") > 0);

			if(input)
				return input;


			// The joystick button scans below are skipped when no joystick name is reported.
			if(Input.GetJoystickNames().Length < 1)
				return false;
			
			string partial = "joystick 1 button ";
			// Controller
			for(int i = 0; i < 20; ++i)
			{
				if(Input.GetButtonDown(partial + i))
				{
					Debug.Log("Input from controller button: " + i);
					return true;
				}
			}

			// additional safety
			for(int i = 0; i < 20; ++i)
			{
				if(Input.GetKeyDown((KeyCode)(350 + i)))	// first js button is 350
				{
					Debug.Log("Got input from joystick button " + i);
					return true;
				}
			}


			// XBOX 360 (all controller inputs named e.g. "Joy10Button15")
			for(int joy = 9; joy < 12; ++joy)	// different controllers are assigned different numbers
			{
				for(int i = 0; i < 20; ++i)
				{
					if(Input.GetButtonDown("Joy" + joy + "Button" + i))
					{
						Debug.Log("Input from joy " + joy + " - controller button: " + i);
						return true;
					}
				}
			}
			
			return false;	// no input
		}

		/// <summary>
		/// Running after every Update keeps the camera at the pose even if other scripts move it in
		/// their own Update.
		/// </summary>
		void LateUpdate()
		{
			if(running)
			{
				SetCamPosAndRot();
			}
		}

		/// <summary>
		/// Nothing is applied until waitStart seconds after Start; with waitStart 1 and Start at
		/// 3s, the first pose is set at 4s.
		/// </summary>
		void SetCamPosAndRot()
		{
			// wait
			if(Time.time < time_start + waitStart)
			   return;
			
			cam.position = initialCamPos.position;
			cam.rotation = initialCamPos.rotation;
		}

	}// cla
}// n space
