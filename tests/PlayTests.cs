/*
 * Plays the first stage at a fixed 60 frames a second and checks the player's ship: movement
 * bounds and focus speed, shot volleys and their damage, the shield, enemy hits, continues, pause,
 * and the scene switch that carries score, continues, health and power over. Each test begins from
 * scene 1 after one frame, set up by the constructor once GameTest's constructor has reset prefs,
 * volume, screen and the random seed. Keys are held by passing them to each run frame, and Press
 * gives a one-frame tap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>
	/// One frame after the scene start lets the tagged Player, GameLogic and LevelSwitcher objects
	/// exist before a test reads them.
	/// </summary>
	public PlayTests() { Scenes.Start(1); Run(1); }

	[Fact]
	public void SceneSwitchFadesOutLoadsAndCarriesThePlayersValuesIn()
	{
		Player.SetScore(500);
		Player.SetContinue(2);
		Player.SetHealth(4);
		Player.SetPower(20);
		Switcher.LoadLevel(2, 2f, 1f);
		// Twenty-eight frames later the old level is still loaded; the switch must land within the
		// next five, and two more frames let the new scene's objects start before they are read.
		Run(28);
		Assert.Equal(1, Application.loadedLevel);
		RunUntil(() => Application.loadedLevel == 2, 5);
		Run(2);
		Assert.NotNull(Tagged("GameLogic").GetComponent<level_two>());
		AssertPlayer(500, 2, 4f, 20f);
	}

	[Fact]
	public void ShipMovesInsideTheBoundsAndFocusSlowsIt()
	{
		Run(60, KeyCode.RightArrow);
		float x = Player.transform.position.x;
		// Sixty frames right at 4 a second would pass 3.2; the ship stays at that bound or at most
		// one frame's step of 4/60 past it.
		Assert.InRange(x, 3.2f, 3.2f + 4f / 60f);
		Run(30, KeyCode.LeftArrow, KeyCode.LeftShift);
		// One frame at the full 4 a second, then 29 focused frames at 1.5: (4 + 43.5) / 60 ≈ 0.792
		// to the left of the bound.
		Assert.Equal(x - (4f + 29 * 1.5f) / 60f, Player.transform.position.x, 3);
		// Sixty frames up at 4 a second from the starting y of −3 reach 1.
		Run(60, KeyCode.UpArrow);
		Assert.Equal(-3f + 4f, Player.transform.position.y, 1);
	}

	[Fact]
	public void ShootFiresAVolleyEveryTenthOfASecondWithDamageFromPower()
	{
		Run(60, KeyCode.Z);
		bullet[] shots = Active("PlayerBullet").Select(b => b.GetComponent<bullet>()).ToArray();
		Assert.InRange(shots.Length, 18, 22);
		Assert.All(shots, b => Assert.Equal(11, b.GetDamage()));
		Assert.Equal(10f, shots[0].GetSpeed());
	}

	[Fact]
	public void FocusedShipOneFiresFastShotsFromItsNose()
	{
		Player.SetPower(25);
		Run(1, KeyCode.Z, KeyCode.LeftShift);
		bullet[] shots = Active("PlayerBullet").Select(b => b.GetComponent<bullet>()).ToArray();
		Assert.Equal(2, shots.Length);
		Assert.All(shots, b => Assert.Equal(15f, b.GetSpeed()));
		Assert.All(shots, b => Assert.Equal(3, b.GetDamage()));
	}

	[Fact]
	public void ShipTwoFiresTwinShots()
	{
		Scenes.Start(1);
		Switcher.SetPlayerType(1);
		Run(1, KeyCode.Z);
		GameObject[] shots = Active("PlayerBullet");
		// Positions are rounded to two places and sorted, so the order the two shots were made in
		// does not matter.
		Assert.Equal(new[] { -0.41f, 0.41f }, shots.Select(b => (float)System.Math.Round(b.transform.position.x, 2)).OrderBy(v => v));
		Assert.All(shots, b => Assert.Equal(6, b.GetComponent<bullet>().GetDamage()));
	}

	[Fact]
	public void ShieldSpendsFivePowerRemovesEnemyBulletsAndShakesTheCamera()
	{
		Player.SetPower(7);
		GameObject near = EnemyBullet(0, -2.5f);
		// Seven power pays five for the first shield, leaving 2; the second press below five still
		// makes a shield and takes the rest down to 0, so two shields exist.
		Press(KeyCode.X);
		Assert.Equal(2f, Player.GetPower());
		Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
		Run(10);
		Assert.False(near.activeSelf);
		Press(KeyCode.X);
		Assert.Equal(0f, Player.GetPower());
		Assert.Equal(2, All<player_shield>().Length);
		Run(80);
		Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
	}

	[Fact]
	public void ShieldNeedsPower()
	{
		Player.SetPower(0);
		Press(KeyCode.X);
		Assert.Empty(All<player_shield>());
	}

	[Fact]
	public void AnEnemyBulletCostsOneHealthAndClearsBulletsNearby()
	{
		// Around the player's starting spot (0, −3): one bullet on the ship, one 2 units away that
		// the hit clears, one 5 units away that stays.
		GameObject hit = EnemyBullet(0, -3), near = EnemyBullet(2, -3), far = EnemyBullet(0, 2);
		Run(1);
		Assert.Equal(9f, Player.GetHealth());
		Assert.False(hit.activeSelf);
		Assert.False(near.activeSelf);
		Assert.True(far.activeSelf);
	}

	[Fact]
	public void AtNoHealthAContinueIsSpentAndTheScreenCleared()
	{
		// After Space and sixty frames enemies must be present, so the later empty-screen checks
		// show a clearing.
		Press(KeyCode.Space);
		Run(60);
		Assert.NotEmpty(Active("Enemy"));
		Player.SetHealth(0);
		Run(1);
		Assert.Equal(9, Player.GetContinue());
		Assert.Equal(10f, Player.GetHealth());
		Assert.Equal("Continues Left: 9", Player.continueText.text);
		Assert.Empty(Active("Enemy"));
		Assert.Empty(Active("MonsterBullet"));
	}

	[Fact]
	public void WithNoContinueLeftTheTitleLoads()
	{
		Player.SetContinue(1);
		Player.SetHealth(0);
		RunUntil(() => Application.loadedLevel == 0, 220);
	}

	[Fact]
	public void PauseFreezesBulletsShipAndEnemiesAndResumesThem()
	{
		Press(KeyCode.Space);
		Run(60, KeyCode.Z);
		Press(KeyCode.Escape);
		pause_system pause = Tagged("GameLogic").GetComponent<pause_system>();
		Assert.True(pause.GetPaused());
		Assert.True(pause.pauseScreen.enabled);
		Assert.False(Player.enabled);
		Assert.All(All<enemy_ship_one>(), e => Assert.False(e.enabled));
		// The newest shot and the ship's spot are kept so that 30 paused frames with Z and
		// RightArrow held can be shown to move neither; after resuming, the shot's speed must be
		// 10 again.
		GameObject shot = Active("PlayerBullet").Last();
		Vector3 at = shot.transform.position, ship = Player.transform.position;
		Run(30, KeyCode.Z, KeyCode.RightArrow);
		Assert.Equal(at, shot.transform.position);
		Assert.Equal(ship, Player.transform.position);
		Press(KeyCode.Escape);
		Assert.False(pause.pauseScreen.enabled);
		Assert.True(Player.enabled);
		Assert.All(All<enemy_ship_one>(), e => Assert.True(e.enabled));
		Assert.Equal(10f, shot.GetComponent<bullet>().GetSpeed());
	}

	[Fact]
	public void SpaceWhilePausedGoesToTheTitle()
	{
		Press(KeyCode.Escape);
		Press(KeyCode.Space);
		RunUntil(() => Application.loadedLevel == 0, 70);
	}
}
