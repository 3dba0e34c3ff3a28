using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game through the example's scene table, as the host does, and fails a test whose scripts threw.</summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "tests-PlayerPrefs.txt");
		PlayerPrefs.DeleteAll();
		AudioListener.volume = 1f;
		Screen.fullScreen = false;
		Screen.showCursor = true;
		UnityEngine.Random.seed = 1;
	}

	public void Dispose() { Assert.Empty(Engine.errors); }

	protected static void Run(int frames, params KeyCode[] keys)
	{
		for (int i = 0; i < frames; i++) Engine.RunFrame(1f / 60f, keys);
	}

	/// <summary>Runs frames with the player's health kept full, so no death clears the screen.</summary>
	protected static void RunAlive(int frames)
	{
		for (int i = 0; i < frames; i++) { Player.SetHealth(10); Run(1); }
	}

	/// <summary>One frame holding the key, then one without it.</summary>
	protected static void Press(KeyCode key)
	{
		Run(1, key);
		Run(1);
	}

	/// <summary>Runs frames until the condition holds; fails past the limit.</summary>
	protected static void RunUntil(Func<bool> condition, int limit, params KeyCode[] keys)
	{
		for (int i = 0; i < limit && !condition(); i++) Run(1, keys);
		Assert.True(condition(), "condition not met in " + limit + " frames");
	}

	/// <summary>The values a scene switch carries into the Player.</summary>
	protected static void AssertPlayer(int score, int continues, float health, float power)
	{
		Assert.Equal(score, Player.GetScore());
		Assert.Equal(continues, Player.GetContinue());
		Assert.Equal(health, Player.GetHealth());
		Assert.Equal(power, Player.GetPower());
	}

	protected static GameObject Tagged(string tag) { return GameObject.FindGameObjectWithTag(tag); }
	protected static player Player { get { return Tagged("Player").GetComponent<player>(); } }
	protected static level_switcher Switcher { get { return Tagged("LevelSwitcher").GetComponent<level_switcher>(); } }
	protected static T[] All<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>(); }
	protected static GUIText Text(string name) { return All<GUIText>().First(t => t.gameObject.name == name); }
	protected static GameObject[] Active(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	/// <summary>A copy of the scene's enemy bullet prefab, active at that spot.</summary>
	protected static GameObject EnemyBullet(float x, float y)
	{
		GameObject prefab = Tagged("GameLogic").GetComponent<level_one>().enemyShip[0].GetComponent<enemy_ship_one>().bulletObject;
		GameObject b = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
		return b;
	}
}
