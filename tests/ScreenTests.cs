/*
 * Checks the screens and effects around play: background scroll and rotation, pickups and power
 * particles, the score and credits screens, the FPS counter, a test movement script and timed
 * effects that remove themselves. Each test starts its own scene and copies pickups and effects
 * from the first stage's first enemy-ship prefab through Spawn and Ship. It then runs frames at 60
 * a second and compares positions, colours, texts or destruction with values worked out from those
 * rates. Several checks also confirm that pausing with Escape freezes a value.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	static GameObject Spawn(GameObject prefab, Vector3 at) { return (GameObject)Object.Instantiate(prefab, at, Quaternion.identity); }
	/// <summary>
	/// Reads level_one from the GameLogic object, so it works only once scene 1 is running.
	/// </summary>
	static enemy_ship_one Ship { get { return Tagged("GameLogic").GetComponent<level_one>().enemyShip[0].GetComponent<enemy_ship_one>(); } }

	[Fact]
	public void BackgroundScrollsByItsSpeedAndWrapsByTheOvershoot()
	{
		Scenes.Start(0);
		GameObject bg = new GameObject("bg");
		bg.AddComponent<background_scroll>().speed = -1f;
		Run(29);
		Assert.Equal(-29f / 60f, bg.transform.position.y, 4);
		Run(2);
		// Thirty-one frames at −1 a second give −31/60 ≈ −0.517, 1/60 past −0.5; the background
		// wraps to 1.5 less that overshoot, 1.483.
		Assert.Equal(1.5f - 1f / 60f, bg.transform.position.y, 4);
	}

	[Fact]
	public void ClearPickupRemovesEveryEnemyBullet()
	{
		Scenes.Start(1);
		Run(1);
		GameObject[] shots = { EnemyBullet(2, 2), EnemyBullet(-3, 4) };
		GameObject pickup = Spawn(Ship.powerUp[0], Player.transform.position);
		Run(1);
		Assert.All(shots, s => Assert.False(s.activeSelf));
		Assert.True(pickup.GetComponent<AudioSource>().isPlaying);
		Run(181);
		// Assert.False on the object uses the engine's bool conversion, which is false once the
		// pickup has been destroyed.
		Assert.False(pickup);
	}

	[Fact]
	public void EnergyAndHealthPickupsGiveFivePowerAndTwoHealthOnce()
	{
		Scenes.Start(1);
		Run(1);
		Player.SetPower(50);
		Player.SetHealth(5);
		Spawn(Ship.powerUp[1], Player.transform.position);
		Spawn(Ship.powerUp[2], Player.transform.position);
		Run(30);
		// 50 + 5 and 5 + 2; thirty frames on the pickups show that each gives its amount only
		// once.
		Assert.Equal(55f, Player.GetPower());
		Assert.Equal(7f, Player.GetHealth());
	}

	[Fact]
	public void PowerParticleIsPulledInAndGivesPowerOrScoreButStandsStillWhilePaused()
	{
		Scenes.Start(1);
		Run(1);
		Player.SetPower(50);
		GameObject far = Spawn(Ship.powerParticle, new Vector3(3, 3, 0));
		Spawn(Ship.powerParticle, Player.transform.position + new Vector3(0, 1, 0));
		Run(1);
		Press(KeyCode.Escape);
		Vector3 at = far.transform.position;
		Run(30);
		Assert.Equal(at, far.transform.position);
		Press(KeyCode.Escape);
		RunUntil(() => Player.GetPower() == 51f || Player.GetScore() > 0, 120);
		Assert.True(Player.GetPower() == 51f || (Player.GetScore() >= 100 && Player.GetScore() < 300));
	}

	[Fact]
	public void ScoreScreenShowsTheCarriedScoreAndGoesToTheCreditsOnceThePromptIsShown()
	{
		PlayerPrefs.SetInt("High Score", 5000);
		Scenes.Start(1);
		Run(1);
		Player.SetScore(1234);
		Switcher.LoadLevel(8, 1f, 1f);
		RunUntil(() => Application.loadedLevel == 8, 70);
		Run(2);
		// The high score comes from PlayerPrefs, set before the scene starts, and the final score
		// is the 1234 carried over by the switch.
		Assert.Equal("Final Score\n1234\n\nHigh Score\n5000", Text("scoreText").text);
		Press(KeyCode.Space);
		// A Space before the prompt shows loads nothing, so level 8 is still loaded 130 frames
		// later; the second Space then loads the credits, scene 9.
		Run(130);
		Assert.Equal(8, Application.loadedLevel);
		Press(KeyCode.Space);
		RunUntil(() => Application.loadedLevel == 9, 130);
	}

	[Fact]
	public void CreditsRiseThenThePromptFadesInAndReturnGoesToTheTitle()
	{
		Scenes.Start(9);
		Run(1);
		GUIText credits = Text("creditsText"), prompt = Text("continueText");
		float y = credits.transform.position.y;
		Run(60);
		// Sixty frames raise the credits by 0.1, a rise of 0.1 a second.
		Assert.Equal(y + 0.1f, credits.transform.position.y, 2);
		Press(KeyCode.Return);
		RunUntil(() => prompt.color.a >= 1f, 600);
		Assert.True(credits.color.a <= 0.01f);
		Press(KeyCode.Return);
		RunUntil(() => Application.loadedLevel == 0, 130);
	}

	[Fact]
	public void FpsCounterShowsFramesPerSecondAndTestMovementMovesWithTheArrows()
	{
		Scenes.Start(1);
		Run(63);
		Assert.Equal("60", Text("fps").text);

		GameObject ship = new GameObject("ship");
		ship.AddComponent<test_movement>();
		Run(1);
		// Thirty frames up from y 0 must reach 3, six units a second, once the frame before has
		// let the script start.
		Run(30, KeyCode.UpArrow);
		Assert.Equal(3f, ship.transform.position.y, 3);
		Run(60, KeyCode.UpArrow);
		Assert.InRange(ship.transform.position.y, 4f, 4.1f);
		// Focused down for 31 frames: the first moves a full 0.1, the other 30 at 2.5 a second
		// take 1.25, so from 4–4.1 the ship ends at 2.65–2.75.
		Run(31, KeyCode.DownArrow, KeyCode.LeftShift);
		Assert.InRange(ship.transform.position.y, 4f - 0.1f - 30 * 2.5f / 60f - 0.001f, 4.1f - 0.1f - 30 * 2.5f / 60f);
	}

	[Fact]
	public void ScreenEffectsOfTheStages()
	{
		Scenes.Start(0);
		Run(30);
		Assert.Equal(3 * Mathf.Sin(3 * Time.time), All<background_rotate>()[0].GetComponent<GUITexture>().pixelInset.y, 3);

		Scenes.Start(1);
		Run(1);
		GameObject camera = All<rotate_camera>()[0].gameObject;
		Run(60);
		// Sixty-one frames of the camera script (one plus sixty) at five degrees a second give 5 ×
		// 61/60 ≈ 5.083.
		Assert.Equal(5f * 61 / 60, camera.transform.localEulerAngles.x, 3);
		Press(KeyCode.Escape);
		Vector3 turned = camera.transform.localEulerAngles;
		Run(30);
		Assert.Equal(turned, camera.transform.localEulerAngles);
		Press(KeyCode.Escape);

		GUIText desc = Text("levelDesc");
		Press(KeyCode.Space);
		Run(10);
		Assert.Equal(1f - 0.11f, desc.color.a, 3);

		GameObject texture = new GameObject("picture");
		texture.AddComponent<GUITexture>().color = new Color(1, 1, 1, 0);
		texture.AddComponent<fade_guitexture_in>().fadeIn = true;
		Run(10);
		// Ten frames of fading in from alpha 0 reach 0.1.
		Assert.Equal(0.1f, texture.GetComponent<GUITexture>().color.a, 3);

		GameObject score = Spawn(Ship.scoreParticle, Vector3.zero);
		score.GetComponent<score_text_fade>().SetScore(150);
		Run(60);
		Assert.Equal("150", score.GetComponent<TextMesh>().text);
		Assert.True(score.transform.position.y > 0.09f);
		Assert.True(score.GetComponent<TextMesh>().color.a < 0.5f);
		Run(62);
		Assert.False(score);

		GameObject invert = Spawn(Player.invertScreen, Vector3.zero);
		Run(10);
		// The invert effect adds two children to the main camera while it runs and removes both
		// when it ends.
		Assert.Equal(2, Camera.main.transform.childCount);
		Run(240);
		Assert.False(invert);
		Assert.Equal(0, Camera.main.transform.childCount);

		GameObject effect = Spawn(Ship.explosion, Vector3.zero);
		Run(1);
		Assert.Equal("Foreground", effect.GetComponent<ParticleSystem>().renderer.sortingLayerName);
		Assert.Equal(2, effect.GetComponent<ParticleSystem>().renderer.sortingOrder);
		Run(61);
		Assert.False(effect);

		GameObject shield = Spawn(Player.playerShield, Vector3.zero);
		Run(10);
		Assert.Equal(2f, shield.transform.localScale.x, 3);
		Run(60);
		Assert.False(shield);

		boss_warning warning = All<boss_warning>()[0];
		warning.PlayWarning();
		Assert.Equal("WARNING:\n————————\nINCOMING ENEMY!", warning.warningText.text);
		Run(30);
		Assert.True(warning.GetComponent<GUITexture>().color.a > 0f);
		Run(220);
		Assert.False(warning);
	}
}
