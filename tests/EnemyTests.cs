using System.Linq;
using System.Reflection;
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

	/// <summary>
	/// A ship of that kind lives its first life out (gone, or left at the top), then the pool
	/// takes it again as the levels do (SetActive, Reset, then the new spot): it fires its first
	/// volley, of `firstType` bullets, again and stays on the screen.
	/// </summary>
	[Theory]
	[InlineData(0, 3, false)]
	[InlineData(1, 0, false)]
	[InlineData(2, 0, true)]
	[InlineData(3, 7, true)]
	[InlineData(4, 0, true)]
	[InlineData(6, 0, false)]
	[InlineData(7, 7, true)]
	public void ShipsTakenAgainFromThePoolFireTheirFirstVolleyAgain(int kind, int firstType, bool goesInactive)
	{
		GameObject prefab = Tagged("GameLogic").GetComponent<level_extra>().enemyShip[kind];
		GameObject ship = (GameObject)Object.Instantiate(prefab, new Vector3(0, 5.5f, 0), Quaternion.identity);
		MonoBehaviour script = ship.GetComponents<MonoBehaviour>()[0];
		for (int i = 0; i < 2400 && (goesInactive ? ship.activeSelf : ship.transform.position.y < 5.9f); i++) RunAlive(1);
		Assert.True(goesInactive ? !ship.activeSelf : ship.transform.position.y >= 5.9f);
		GameObject[] pool = (GameObject[])script.GetType().GetField("bullet", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(script);
		foreach (GameObject b in pool) b.SetActive(false);

		ship.SetActive(true);
		script.GetType().GetMethod("Reset").Invoke(script, null);
		ship.transform.position = new Vector3(0, 5.5f, 0);
		for (int i = 0; i < 300 && !pool.Any(b => b.activeSelf); i++) RunAlive(1);
		Assert.Contains(pool, b => b.activeSelf && b.GetComponent<bullet>().GetBulletType() == firstType);
		RunAlive(120);
		Assert.InRange(ship.transform.position.y, -5f, 4.5f);
	}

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
