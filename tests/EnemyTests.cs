using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	public EnemyTests() { Scenes.Start(7); Run(1); }

	/// <summary>A ship of that kind from the Extra stage's prefabs fires at the player, then is shot down from below.</summary>
	static void ShootDown(int kind)
	{
		GameObject prefab = Tagged("GameLogic").GetComponent<level_extra>().enemyShip[kind];
		GameObject ship = (GameObject)Object.Instantiate(prefab, new Vector3(0, 5, 0), Quaternion.identity);
		for (int i = 0; i < 600 && Active("MonsterBullet").Length == 0; i++) Run(1);
		Assert.NotEmpty(Active("MonsterBullet"));
		int before = Player.GetScore();
		for (int i = 0; i < 1800 && Player.GetScore() == before; i++)
		{
			Player.transform.position = ship.transform.position - new Vector3(0, 2, 0);
			Player.SetHealth(10);
			Run(1, KeyCode.Z);
		}
		int gain = Player.GetScore() - before;
		Assert.InRange(gain, 100, 299);
		Assert.Contains(All<TextMesh>(), t => t.text == gain.ToString());
		Assert.Equal(3, All<player_power_particle>().Length);
		Assert.False(ship.GetComponent<SpriteRenderer>().enabled);
		Run(200);
		Assert.False(ship.activeSelf);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(7)]
	public void ShipsFireAndDieForScore(int kind) { ShootDown(kind); }

	[Fact]
	public void BossLaserGrowsToThePlayersCubeAndCostsOneHealth()
	{
		Scenes.Start(1);
		Run(1);
		GameObject prefab = Tagged("GameLogic").GetComponent<level_one>().boss.GetComponent<boss_one>().red_laserGameObject;
		GameObject laser = (GameObject)Object.Instantiate(prefab, new Vector3(0, 1, 0), Quaternion.identity);
		laser.transform.localEulerAngles = new Vector3(0, 0, 180);
		LineRenderer line = laser.transform.FindChild("Laser Line").GetComponent<LineRenderer>();
		Run(30);
		Assert.Equal(10f, Player.GetHealth());
		Assert.True(line.enabled);
		RunUntil(() => Player.GetHealth() < 10f, 60);
		Assert.Equal(9f, Player.GetHealth());
		Assert.Equal(-3f + 0.15f, line.positions[1].y, 2);
	}
}
