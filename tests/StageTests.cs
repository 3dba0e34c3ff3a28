using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StageTests : GameTest
{
	static bool Shown(string name, string text) { return All<GUIText>().Any(t => t.gameObject.name == name && t.text.Contains(text)); }

	/// <summary>
	/// Plays a stage from its scene: Space starts the timer at `seconds`, the waves bring each
	/// kind of ship, at 0 the boss comes with the warning, its dialogue goes on with Space and
	/// Return, the health bar shows; once the boss is down to 1 health and shot, the score shows,
	/// the boss goes away with the camera back in place, and Space loads `next`.
	/// </summary>
	static void Play(int scene, int seconds, int next, params Type[] kinds) { Play(scene, seconds, next, 10, kinds); }

	static void Play(int scene, int seconds, int next, int continues, params Type[] kinds)
	{
		Scenes.Start(scene);
		Run(1);
		Player.SetContinue(continues);
		Press(KeyCode.Space);
		Assert.Equal(seconds.ToString(), Text("timerText").text);
		MonoBehaviour level = Tagged("GameLogic").GetComponents<MonoBehaviour>()[0];
		GameObject boss = (GameObject)level.GetType().GetField("boss").GetValue(level);
		var seen = new HashSet<Type>();
		for (int frame = 0; frame < seconds * 60 + 60 && !boss.activeSelf; frame++)
		{
			Run(1, KeyCode.Z);
			Player.SetHealth(10);
			if (frame % 30 == 0) foreach (Type kind in kinds) if (All<MonoBehaviour>().Any(m => m.GetType() == kind)) seen.Add(kind);
		}
		Run(1, KeyCode.Z);
		Assert.Equal("Boss " + scene, boss.name);
		Assert.Equal(kinds, kinds.Where(seen.Contains));
		Assert.Equal("0", Text("timerText").text);
		Assert.True(Shown("warningText", "INCOMING ENEMY!"));
		string first = Text("dialogueText").text;
		Assert.NotEqual("", first);
		TalkThrough();
		Assert.NotEqual(first, Text("dialogueText").text);
		Assert.True(All<GUITexture>().First(t => t.gameObject.name == "bossHealth").enabled);
		MonoBehaviour script = boss.GetComponents<MonoBehaviour>()[0];
		script.GetType().GetMethod("SetHealth").Invoke(script, new object[] { 1 });
		RunUntil(() => Shown("stageScore", "\n\n\nPress SPACE to\nContinue!"), 9000, KeyCode.Z);
		Assert.StartsWith("Score:\n" + Player.GetScore(), Text("stageScore").text);
		Run(200);
		Assert.False(boss.activeSelf);
		Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
		Press(KeyCode.Space);
		RunUntil(() => Application.loadedLevel == next, 70);
	}

	/// <summary>Goes on through a boss's dialogue with Space and Return, shooting unless told not to.</summary>
	static void TalkThrough(bool shoot = true)
	{
		KeyCode held = shoot ? KeyCode.Z : KeyCode.None;
		for (int i = 0; i < 10; i++)
		{
			Run(60, held);
			Run(1, held, i % 2 == 0 ? KeyCode.Space : KeyCode.Return);
			Run(59, held);
		}
	}

	static void SetHealthPct(MonoBehaviour boss, float pct)
	{
		float max = (float)boss.GetType().GetField("maxHealth", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boss);
		boss.GetType().GetMethod("SetHealth").Invoke(boss, new object[] { (int)(max * pct / 100) });
	}

	/// <summary>
	/// The boss of the stage fights at `before` percent health for 5 seconds, then drops to
	/// `after`: the phase change clears its bullets, and the cleared ones, `clearedType` among
	/// them, stay as they are while the next phase runs.
	/// </summary>
	[Theory]
	[InlineData(4, 100, 84, 6)]
	[InlineData(4, 69, 54, 6)]
	[InlineData(5, 39, 19, 12)]
	public void BulletsClearedAtAPhaseChangeStayPut(int scene, float before, float after, int clearedType)
	{
		Scenes.Start(scene);
		Run(1);
		MonoBehaviour level = Tagged("GameLogic").GetComponents<MonoBehaviour>()[0];
		MonoBehaviour boss = ((GameObject)level.GetType().GetField("boss").GetValue(level)).GetComponents<MonoBehaviour>()[0];
		boss.gameObject.SetActive(true);
		Run(1);
		TalkThrough(false);
		SetHealthPct(boss, before);
		RunAlive(300);
		SetHealthPct(boss, after);
		Run(12);
		bullet[] pool = ((GameObject[])boss.GetType().GetField("bullet", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boss)).Select(b => b.GetComponent<bullet>()).ToArray();
		var cleared = pool.Where(b => !b.gameObject.activeSelf).ToDictionary(b => b, b => b.GetSpeed());
		Assert.Contains(cleared.Keys, b => b.GetBulletType() == clearedType && b.GetSpeed() != 0);
		for (int i = 0; i < 120; i++)
		{
			RunAlive(1);
			foreach (bullet reused in cleared.Keys.Where(b => b.gameObject.activeSelf).ToList()) cleared.Remove(reused);
		}
		Assert.All(cleared, c => Assert.Equal(c.Value, c.Key.GetSpeed()));
	}

	[Fact]
	public void BossSixWithHealthFromFullPowerFreezesThePlayerForItsLastAttackAndLetsItGo()
	{
		Scenes.Start(6);
		Run(1);
		boss_six boss = Tagged("GameLogic").GetComponent<level_six>().boss.GetComponent<boss_six>();
		boss.gameObject.SetActive(true);
		Run(1);
		TalkThrough();
		boss.SetHealth(900);
		RunUntil(() => Player.GetFreezeMovement(), 600, KeyCode.Z);
		Assert.Equal(Vector3.zero, Player.transform.position);
		Run(30, KeyCode.LeftArrow);
		Assert.Equal(Vector3.zero, Player.transform.position);
		RunUntil(() => !Player.GetFreezeMovement(), 600);
	}

	[Fact]
	public void StageOne() { Play(1, 60, 2, typeof(enemy_ship_one), typeof(enemy_ship_two), typeof(enemy_ship_three)); }

	[Fact]
	public void StageTwo() { Play(2, 45, 3, typeof(enemy_ship_one), typeof(enemy_ship_two), typeof(enemy_ship_three), typeof(enemy_ship_four)); }

	[Fact]
	public void StageThree() { Play(3, 60, 4, typeof(enemy_ship_one), typeof(enemy_ship_two), typeof(enemy_ship_three), typeof(enemy_ship_four), typeof(enemy_ship_five)); }

	[Fact]
	public void StageFour() { Play(4, 45, 5, typeof(enemy_ship_one), typeof(enemy_ship_two), typeof(enemy_ship_three), typeof(enemy_ship_four), typeof(enemy_ship_six)); }

	[Fact]
	public void StageFive() { Play(5, 120, 6, typeof(enemy_ship_one), typeof(enemy_ship_two), typeof(enemy_ship_three), typeof(enemy_ship_four), typeof(enemy_ship_five), typeof(enemy_ship_seven)); }

	[Fact]
	public void StageSixSetsBeatWithoutDyingWithThreeContinuesLeft()
	{
		Play(6, 30, 8, 10, typeof(enemy_ship_five), typeof(enemy_ship_six), typeof(enemy_ship_seven));
		Assert.Equal(1, PlayerPrefs.GetInt("Beat Without Dying"));
	}

	[Fact]
	public void StageSixWithTwoContinuesLeftUnlocksNothing()
	{
		Play(6, 30, 8, 2);
		Assert.Equal(0, PlayerPrefs.GetInt("Beat Without Dying"));
	}

	[Fact]
	public void ExtraStageSetsBeatExtra()
	{
		Play(7, 300, 8, typeof(enemy_ship_one), typeof(enemy_ship_two), typeof(enemy_ship_three), typeof(enemy_ship_four), typeof(enemy_ship_five), typeof(enemy_ship_six), typeof(enemy_ship_seven), typeof(enemy_ship_eight));
		Assert.Equal(1, PlayerPrefs.GetInt("Beat Extra"));
	}
}
