// Does the host's part: builds a scene with the five scripts on the stand-in engine, runs its frames and
// prints what each script did.
using Selvivo;
using UnityEngine;
using UnityStandardAssets.Water;

Transform cam = (Camera.main = new GameObject("Camera").AddComponent<Camera>()).transform;
GameObject startView = new GameObject("StartView");
startView.transform.position = new(0, 10, -20);
startView.AddComponent<InitCamPos>().initialCamPos = startView.transform;

Transform[] spawnPoints = new Transform[3];
for(int i = 0; i < 3; i++)
{
	GameObject spawn = new GameObject("Spawn" + i);
	spawn.transform.position = new(i * 10, 0, 5);
	ShowSpawn show = spawn.AddComponent<ShowSpawn>();
	// Casting i gives the DrawType whose underlying value is 0, 1 or 2, so each spawn point gets a
	// different one.
	show.drawType = (ShowSpawn.DrawType)i;
	show.mesh = new Mesh { name = "SpawnMarker" };
	// Engine.Frame sends only Start, Update and LateUpdate, so OnDrawGizmos is sent here by hand,
	// once per marker.
	spawn.SendMessage("OnDrawGizmos");
	spawnPoints[i] = spawn.transform;
}
GameObject target = new GameObject("Target");
target.AddComponent<RandomSpawns>().spawnPoints = spawnPoints;

GameObject trigger = new GameObject("Trigger");
ParticleSystem particles = trigger.AddComponent<ParticleSystem>();
trigger.AddComponent<TriggerParticles>().particleSystems = [particles];

GameObject water = new GameObject("Water");
Material mat = water.AddComponent<Renderer>().sharedMaterial = new Material();
mat.SetVector("WaveSpeed", new(19, 9, -16, -7));
mat.SetFloat("_WaveScale", 0.1f);
// AddComponent calls Awake at once, so the renderer and its material values must exist before
// WaterBasic is added.
water.AddComponent<WaterBasic>();

Collider player = new GameObject("Player_Human").AddComponent<Collider>();

// This gives 25 frames, with time going 0, 0.5, … up to 12 seconds.
for(int frame = 0; frame <= 24; frame++)
{
	float time = frame / 2f;
	cam.position = new(cam.position.x + 1, cam.position.y, cam.position.z);	// the player moves the camera
	// Frame 6 gives exactly 3f, so the player enters the target and the trigger only once.
	if(time == 3)
	{
		target.SendMessage("OnTriggerEnter", player);
		trigger.SendMessage("OnTriggerEnter", player);
	}
	// Engine.Frame clears anyKeyDown after each frame, so it is set here every frame and is true
	// only on frame 14.
	Input.anyKeyDown = time == 7;
	Engine.Frame(time, startView, target, trigger, water);
	System.Console.WriteLine($"{time,4}s camera {cam.position} target {target.transform.position} particles play {particles.isPlaying} water {mat.GetVector("_WaveOffset")}");
}
