using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example host's scenes frame by frame, as the program does from its input.</summary>
static class Play
{
	public static void Frames(int count, params string[] held) => Frames(count, new Dictionary<string, float>(), held);

	public static void Frames(int count, Dictionary<string, float> axes, params string[] held)
	{
		for (int i = 0; i < count; i++)
		{
			Input.Set(held, axes);
			Engine.Frame(1 / 60f);
		}
	}

	/// <summary>Holds the buttons for one frame, then releases them for a frame.</summary>
	public static void Press(params string[] held)
	{
		Frames(1, held);
		Frames(1);
	}

	public static void Axis(int count, string axis, float value, params string[] held) =>
		Frames(count, new Dictionary<string, float> { [axis] = value }, held);

	public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	public static PlayerScript Player => Find<PlayerScript>("Player");
	public static EnemySpawnerScript Spawner => Find<EnemySpawnerScript>("EnemySpawner");
	public static int Clones(string name) => Engine.Objects.Count(o => o.name == name + "(Clone)");

	public static void Demo()
	{
		Scenes.Start();
		Engine.LoadScene(1);
	}

	/// <summary>Plays the intro through to the first wave and returns the player, now in control.</summary>
	public static PlayerScript Intro()
	{
		Demo();
		Frames(240);
		Press("LightAttack");
		for (int i = 0; i < 600 && !Player.enabled; i++) Frames(1);
		Frames(1);
		return Player;
	}

	public static EnemyScript[] Enemies => Spawner.Enemies.Where(e => e != null).Select(e => e.GetComponent<EnemyScript>()).ToArray();

	/// <summary>Stops the wave's AI so that it neither moves nor strikes; the enemies still take hits.</summary>
	public static void FreezeEnemies()
	{
		foreach (EnemyScript enemy in Enemies) enemy.enabled = false;
	}

	/// <summary>Puts the first enemy just in front of the player and facing it, the others far away and frozen.</summary>
	public static EnemyScript EnemyInFront()
	{
		EnemyScript[] enemies = Enemies;
		for (int i = 1; i < enemies.Length; i++) enemies[i].transform.position = new Vector3(30, 0, 3);
		return PutInFront(enemies[0]);
	}

	public static EnemyScript PutInFront(EnemyScript enemy)
	{
		foreach (EnemyScript other in Enemies) other.enabled = other == enemy;
		enemy.transform.position = Player.transform.position + Player.transform.forward * 1.5f;
		enemy.transform.rotation = Quaternion.LookRotation(-Player.transform.forward);
		return enemy;
	}

	/// <summary>Instantiates a prefab the way the scripts do.</summary>
	public static GameObject Spawn(GameObject prefab, Vector3 position) =>
		(GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
}
