using Selvivo;
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

// The stand-in engine's state is static: the tests stay in one class, run in turn.
public class Tests
{
	readonly System.IO.StringWriter output = new();
	/// <summary>
	/// Each test instance makes a new camera and puts it in the static Camera.main, which undoes
	/// the null that one test leaves there.
	/// </summary>
	readonly Transform cam = (Camera.main = new GameObject("Camera").AddComponent<Camera>()).transform;

	public Tests() => System.Console.SetOut(output);

	static InitCamPos Holder(out GameObject holder, float waitStart)
	{
		holder = new GameObject("Holder");
		InitCamPos init = holder.AddComponent<InitCamPos>();
		init.waitStart = waitStart;
		init.initialCamPos = new GameObject("View").transform;
		init.initialCamPos.position = new(0, 5, -10);
		// A rotation other than identity lets a test tell a copied start view from the camera's
		// default rotation.
		init.initialCamPos.rotation = new(0, 1, 0, 0);
		return init;
	}

	static RandomSpawns Target(out GameObject target)
	{
		target = new GameObject("Target");
		RandomSpawns spawns = target.AddComponent<RandomSpawns>();
		spawns.spawnPoints = new Transform[3];
		for(int i = 0; i < 3; i++)
		{
			Transform spawn = spawns.spawnPoints[i] = new GameObject("Spawn").transform;
			// Spawn points sit at x 1, 2 and 3, none at the origin, so a target reset to zero and
			// then found at a spawn has surely moved.
			spawn.position = new(i + 1, 0, 0);
			spawn.rotation = new(0, 0, 1, 0);
		}
		return spawns;
	}

	static void AssertAtASpawn(RandomSpawns spawns) => Assert.Contains(spawns.spawnPoints, s => s.position == spawns.transform.position && s.rotation == spawns.transform.rotation);

	/// <summary>
	/// Body's parent has no parent of its own, so the collider's transform.root is the object named
	/// rootName, while the collider itself is named Body.
	/// </summary>
	static Collider ColliderUnder(string rootName)
	{
		GameObject body = new GameObject("Body");
		body.transform.parent = new GameObject(rootName).transform;
		return body.AddComponent<Collider>();
	}

	[Fact]
	public void WaterBasicWrapsTheWaveOffset()
	{
		GameObject water = new GameObject("Water");
		Material mat = water.AddComponent<Renderer>().sharedMaterial = new Material();
		mat.SetVector("WaveSpeed", new(19, 9, -16, -7));
		mat.SetFloat("_WaveScale", 0.5f);
		water.AddComponent<WaterBasic>();
		Engine.Frame(40, water);
		// Each expected component is the WaveSpeed component wrapped into [0, 15): 19 gives 4, 9
		// stays 9, -16 gives 14 and -7 gives 8.
		Assert.Equal(new(4, 9, 14, 8), mat.GetVector("_WaveOffset"));
	}

	[Fact]
	public void ShowSpawnDrawsEachTypeInTheObjectsSpace()
	{
		GameObject spawn = new GameObject("Spawn");
		spawn.transform.position = new(5, 0, 0);
		ShowSpawn show = spawn.AddComponent<ShowSpawn>();
		show.color = new(0, 0, 1, 1);
		show.sizeMult = 2;
		show.posOffset = new(0, 1, 0);
		show.mesh = new Mesh { name = "Arrow" };
		foreach(ShowSpawn.DrawType type in System.Enum.GetValues<ShowSpawn.DrawType>())
		{
			show.drawType = type;
			spawn.SendMessage("OnDrawGizmos");
		}
		// Gizmos.matrix and color are static, so these checks see what the last draw in the loop
		// left there.
		Assert.Equal(spawn.transform.localToWorldMatrix, Gizmos.matrix);
		Assert.Equal(show.color, Gizmos.color);
		// The expected centre is posOffset (0, 1, 0), not (5, 1, 0), so the object's position must
		// come through Gizmos.matrix; size and radius 2 match sizeMult.
		Assert.Contains("cube at (0, 1, 0), size (2, 2, 2)", output.ToString());
		Assert.Contains("sphere at (0, 1, 0), radius 2", output.ToString());
		Assert.Contains("mesh Arrow at (0, 1, 0)", output.ToString());
	}

	[Fact]
	public void InitCamPosHoldsTheStartViewUntilInput()
	{
		InitCamPos init = Holder(out GameObject holder, 1);
		Engine.Frame(0, holder);
		Engine.Frame(1.5f, holder);
		Assert.Equal((init.initialCamPos.position, init.initialCamPos.rotation), (cam.position, cam.rotation));
		// The camera is zeroed first, so after the input frame it must still read zero; a fresh
		// copy of the start view would give (0, 5, -10).
		cam.position = Vector3.zero;
		// Engine.Frame clears anyKeyDown when it ends, so the key counts only for the frame at
		// time 2.
		Input.anyKeyDown = true;
		Engine.Frame(2, holder);
		Assert.False(init.enabled);
		Assert.Equal(Vector3.zero, cam.position);
	}

	[Fact]
	public void RandomSpawnsMovesAtStartAndWhenThePlayerEnters()
	{
		RandomSpawns spawns = Target(out GameObject target);
		Engine.Frame(0, target);
		AssertAtASpawn(spawns);
		target.transform.position = Vector3.zero;
		target.SendMessage("OnTriggerEnter", ColliderUnder("Player_Human"));
		AssertAtASpawn(spawns);
	}

	[Fact]
	public void TriggerParticlesPlayOnEntry()
	{
		GameObject trigger = new GameObject("Trigger");
		TriggerParticles particles = trigger.AddComponent<TriggerParticles>();
		particles.particleSystems = [trigger.AddComponent<ParticleSystem>(), new GameObject("Sparks").AddComponent<ParticleSystem>()];
		Time.time = 1;
		trigger.SendMessage("OnTriggerEnter", ColliderUnder("Ball"));
		Assert.All(particles.particleSystems, s => Assert.True(s.isPlaying));
	}

	[Fact]
	public void InitCamPosWaitsHoldsTheFirstSecondAndGivesUp()
	{
		InitCamPos init = Holder(out GameObject holder, 2);
		init.timeTurnoff = 3;
		Engine.Frame(0, holder);
		Input.anyKeyDown = true;
		Engine.Frame(0.5f, holder);
		// A key pressed at 0.5 s, before waitStart of 2, must leave the script enabled and the
		// camera at the origin.
		Assert.True(init.enabled);
		Assert.Equal(Vector3.zero, cam.position);
		Engine.Frame(3.5f, holder);
		Assert.False(init.enabled);
		InitCamPos noView = Holder(out holder, 0);
		noView.initialCamPos = null;
		Engine.Frame(4, holder);
		Camera.main = null;
		InitCamPos noCamera = Holder(out holder, 0);
		Engine.Frame(4, holder);
		Assert.False(noView.enabled || noCamera.enabled);
		Assert.Contains("No initial camera position set.", output.ToString());
		Assert.Contains("Failed to find main camera!", output.ToString());
	}

	[Fact]
	public void RandomSpawnsWaitsForOthersAndMovesOnStayWhenSet()
	{
		RandomSpawns spawns = Target(out GameObject target);
		Collider crate = ColliderUnder("Crate");
		Engine.Frame(0, target);
		target.transform.position = Vector3.zero;
		// SendMessage bypasses Engine.Frame, so the time is set by hand; the crate's root is not
		// Player_Human.
		Time.time = 0.5f;
		target.SendMessage("OnTriggerEnter", crate);
		Time.time = 2;
		spawns.detectTriggerStayCollision = false;
		target.SendMessage("OnTriggerStay", crate);
		Assert.Equal(Vector3.zero, target.transform.position);
		spawns.detectTriggerStayCollision = true;
		target.SendMessage("OnTriggerStay", crate);
		AssertAtASpawn(spawns);
		// An empty spawn list; Start, run by Engine.Frame at time 3, is expected to log the
		// warning and disable the script.
		RandomSpawns empty = new GameObject("Empty").AddComponent<RandomSpawns>();
		empty.spawnPoints = [];
		Engine.Frame(3, empty.gameObject);
		Assert.False(empty.enabled);
		Assert.Contains("Warning: [RandomSpawn] No spawnpoints assigned!", output.ToString());
	}

	[Fact]
	public void TriggerParticlesWaitOutTheDelayAndTheLastColliderUntilItExits()
	{
		GameObject trigger = new GameObject("Trigger");
		ParticleSystem sparks = trigger.AddComponent<ParticleSystem>();
		trigger.AddComponent<TriggerParticles>().particleSystems = [sparks];
		Collider ball = ColliderUnder("Ball");
		Time.time = 1;
		trigger.SendMessage("OnTriggerEnter", ball);
		// isPlaying is reset so that the later asserts show whether Play was called again.
		sparks.isPlaying = false;
		Time.time = 2;
		trigger.SendMessage("OnTriggerEnter", ColliderUnder("Crate"));
		Time.time = 4;
		trigger.SendMessage("OnTriggerEnter", ball);
		// The ball entering again at 4 s must not play the particles until it has sent
		// OnTriggerExit.
		Assert.False(sparks.isPlaying);
		trigger.SendMessage("OnTriggerExit", ball);
		trigger.SendMessage("OnTriggerEnter", ball);
		Assert.True(sparks.isPlaying);
	}
}
