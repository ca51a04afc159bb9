using Selvivo;
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

// The stand-in engine's state is static, so the tests stay in this one class, which xunit runs in turn.
public class Tests
{
	readonly System.IO.StringWriter output = new();

	public Tests() => System.Console.SetOut(output);

	static InitCamPos Holder(out GameObject holder, float waitStart)
	{
		holder = new GameObject("Holder");
		InitCamPos init = holder.AddComponent<InitCamPos>();
		init.waitStart = waitStart;
		init.initialCamPos = new GameObject("View").transform;
		init.initialCamPos.position = new(0, 5, -10);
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
			spawns.spawnPoints[i] = new GameObject("Spawn").transform;
			spawns.spawnPoints[i].position = new(i + 1, 0, 0);
			spawns.spawnPoints[i].rotation = new(0, 0, 1, 0);
		}
		return spawns;
	}

	static void AssertAtASpawn(RandomSpawns spawns) => Assert.Contains(spawns.spawnPoints, s => s.position == spawns.transform.position && s.rotation == spawns.transform.rotation);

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
		Assert.Equal(spawn.transform.localToWorldMatrix, Gizmos.matrix);
		Assert.Equal(show.color, Gizmos.color);
		Assert.Contains("cube at (0, 1, 0), size (2, 2, 2)", output.ToString());
		Assert.Contains("sphere at (0, 1, 0), radius 2", output.ToString());
		Assert.Contains("mesh Arrow at (0, 1, 0)", output.ToString());
	}

	[Fact]
	public void InitCamPosHoldsTheStartViewUntilInput()
	{
		Transform cam = (Camera.main = new GameObject("Camera").AddComponent<Camera>()).transform;
		InitCamPos init = Holder(out GameObject holder, 1);
		Engine.Frame(0, holder);
		Engine.Frame(1.5f, holder);
		Assert.Equal((init.initialCamPos.position, init.initialCamPos.rotation), (cam.position, cam.rotation));
		cam.position = Vector3.zero;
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
}
