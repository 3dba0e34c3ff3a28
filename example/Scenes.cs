/*
 * Builds each scene of the game in code. Build starts a fresh object list and name table, lays out
 * the title, a stage, the score screen or the credits, and then runs Fill over every object it
 * made. Fill gives each script's unset public fields either the shared object stored under the
 * field's name, when its type fits, or a blank placeholder from Blank. Templates sit under an
 * inactive Prefabs object, so the engine skips their scripts. Start resets the engine, points its
 * scene builder at Build and loads the first scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene table: builds scenes 0-9 in code, as ../shared/SCENES.md lists them. Art and sound are
/// blank placeholders; every public field a scene leaves unset gets one in Fill.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The objects made since the current Build began, in creation order; Obj appends each one, and
	/// Build's fill pass walks them.
	/// </summary>
	static List<GameObject> built;
	/// <summary>
	/// prefabs is the inactive parent of every template made with Prefab; effect is the catch-all
	/// template that Blank hands to GameObject, Transform and GameObject[] fields.
	/// </summary>
	static GameObject prefabs, effect;
	/// <summary>
	/// Scene objects keyed by the public field name they are meant for; Fill reads it, and each
	/// Build starts it empty.
	/// </summary>
	static Dictionary<string, object> shared;

	/// <summary>A fresh engine at scene index, with the kept LevelSwitcher that scene 0 would have made.</summary>
	public static void Start(int index)
	{
		Engine.Clear();
		Engine.sceneBuilder = Build;
		Engine.LoadScene(index);
		// Scene 0 makes its own LevelSwitcher in Title. For any other starting scene it is made
		// here, after the scene, and filled directly because Build's fill pass has already run.
		if (index != 0) Fill(Switcher());
	}

	public static void Build(int index)
	{
		built = new List<GameObject>();
		shared = new Dictionary<string, object>();
		prefabs = Obj("Prefabs");
		// Deactivated first, so every template parented to it is inactive in the hierarchy, and
		// the engine neither starts nor updates those scripts.
		prefabs.SetActive(false);
		effect = Prefab("Effect");
		effect.AddComponent<destroy>().destroyAfter = 1f;
		effect.AddComponent<ParticleSystem>();
		effect.AddComponent<Renderer>();
		effect.AddComponent<ParticleSortingLayer>();
		// Index 0 is the title, 1 to 7 are stages, 8 is the score screen, and 9 or more gives the
		// credits.
		if (index == 0) Title();
		else if (index <= 7) Stage(index);
		else if (index == 8) ScoreScreen();
		else Credits();
		// A copy is walked because Blank can make new GUIText and GUITexture objects, which Obj
		// appends to built during the loop; those late objects are not filled themselves.
		foreach (GameObject go in built.ToList()) Fill(go);
	}

	static GameObject Obj(string name, string tag = "Untagged", float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		go.tag = tag;
		go.transform.position = new Vector3(x, y, 0);
		built.Add(go);
		return go;
	}

	static GameObject Prefab(string name, string tag = "Untagged")
	{
		GameObject go = Obj(name, tag);
		go.transform.parent = prefabs.transform;
		return go;
	}

	static GUIText Text(string name, float x, float y, string text = "", float alpha = 1)
	{
		GUIText t = Obj(name, "Untagged", x, y).AddComponent<GUIText>();
		t.text = text;
		t.color = new Color(1, 1, 1, alpha);
		return t;
	}

	static GUITexture Picture(string name, float alpha = 1, bool enabled = true)
	{
		GUITexture t = Obj(name, "Untagged", 0.5f, 0.5f).AddComponent<GUITexture>();
		t.color = new Color(1, 1, 1, alpha);
		t.enabled = enabled;
		return t;
	}

	/// <summary>A GUIText that fades (disabled until a script enables it).</summary>
	static GUIText Fading(string name, float y, string text, bool fadeIn)
	{
		// Alpha starts at 0 for a fade-in and at 1 for a fade-out, so the text begins where its
		// fade will start.
		GUIText t = Text(name, 0.5f, y, text, fadeIn ? 0 : 1);
		fade_guitext_in f = t.gameObject.AddComponent<fade_guitext_in>();
		f.fadeIn = fadeIn;
		f.enabled = false;
		return t;
	}

	static GameObject Switcher()
	{
		GameObject go = Obj("LevelSwitcher", "LevelSwitcher");
		go.AddComponent<level_switcher>();
		go.AddComponent<game_difficulty>();
		return go;
	}

	static GameObject MainCamera()
	{
		GameObject go = Obj("Main Camera", "MainCamera");
		// z of -10 puts the camera in front of the z 0 plane that every other object uses. The
		// MainCamera tag is what Camera.main searches for.
		go.transform.position = new Vector3(0, 0, -10);
		go.AddComponent<Camera>();
		go.AddComponent<AudioSource>();
		return go;
	}

	static GUITexture Scrolling(string name, float y, float speed)
	{
		GUITexture t = Picture(name);
		t.transform.position = new Vector3(0.5f, y, 0);
		t.gameObject.AddComponent<background_scroll>().speed = speed;
		return t;
	}

	static void Title()
	{
		Switcher();
		MainCamera();
		title_screen t = Obj("Title").AddComponent<title_screen>();
		t.selectArrow = Text("selectArrow", 0.035f, 0.522f, ">");
		t.copyright = Text("copyright", 0.5f, 0.05f, "(c)");
		t.menu = Text("menu", 0.3f, 0.5f, "Play\nExtra\nOptions\nQuit");
		t.menuShadow = Text("menuShadow", 0.3f, 0.5f, "Play\nExtra\nOptions\nQuit");
		t.mute = Text("mute", 0.8f, 0.1f, "M - Mute");
		t.fullscreen = Text("fullscreen", 0.8f, 0.05f, "F - Fullscreen");
		t.bg1 = Scrolling("bg1", 0.5f, -0.1f);
		// The second copy sits at y 1.5, one screen above the first at 0.5, so the two scroll at
		// the same speed and cover the screen between them.
		t.bg2 = Scrolling("bg2", 1.5f, -0.1f);
		t.bg1.gameObject.AddComponent<background_rotate>();
	}

	static readonly Type[] ships = { typeof(enemy_ship_one), typeof(enemy_ship_two), typeof(enemy_ship_three), typeof(enemy_ship_four), typeof(enemy_ship_five), typeof(enemy_ship_six), typeof(enemy_ship_seven), typeof(enemy_ship_eight) };
	static readonly Type[] levels = { typeof(level_one), typeof(level_two), typeof(level_three), typeof(level_four), typeof(level_five), typeof(level_six), typeof(level_extra) };
	static readonly Type[] bosses = { typeof(boss_one), typeof(boss_two), typeof(boss_three), typeof(boss_four), typeof(boss_five), typeof(boss_six), typeof(boss_seven) };
	/// <summary>
	/// Ships per stage, indexed by stage number minus 1. Stage 3 gets 5 ships, the first five types
	/// in ships, and the extra stage gets all 8.
	/// </summary>
	static readonly int[] shipCounts = { 3, 4, 5, 6, 7, 7, 8 };
	/// <summary>
	/// Names of empty child objects for each ship type, in the same order as ships; entry k is used
	/// for ship k.
	/// </summary>
	static readonly string[][] shipChildren = { new string[0], new string[0], new[] { "SimpleFlame(Green)_1", "SimpleFlame(Green)_2" }, new[] { "Torch_1", "Torch_2" }, new[] { "fireBreath" }, new string[0], new string[0], new[] { "fireBreath" } };

	static GameObject Bullet(string name, string tag, bool playerBullet)
	{
		GameObject go = Prefab(name, tag);
		go.AddComponent<bullet>().playerBullet = playerBullet;
		go.AddComponent<SpriteRenderer>();
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.2f, 0.2f);
		// Player bullets get a disabled collider, while enemy bullets keep theirs enabled.
		box.enabled = !playerBullet;
		return go;
	}

	/// <summary>The prefabs the stages share, given to every field of that name in Fill.</summary>
	static void StagePrefabs()
	{
		shared["bulletObject"] = Bullet("Enemy Bullet", "MonsterBullet", false);
		GameObject clear = Prefab("Powerup Clear"), energy = Prefab("Powerup Energy"), health = Prefab("Powerup Health");
		clear.AddComponent<powerup_clear>();
		energy.AddComponent<powerup_energy>();
		health.AddComponent<powerup_health>();
		foreach (GameObject p in new[] { clear, energy, health }) p.AddComponent<CircleCollider2D>().radius = 0.25f;
		shared["powerUp"] = new[] { clear, energy, health };
		GameObject power = Prefab("Power Particle");
		power.AddComponent<player_power_particle>();
		power.AddComponent<SpriteRenderer>();
		shared["powerParticle"] = power;
		GameObject score = Prefab("Score Popup");
		score.AddComponent<TextMesh>();
		score.AddComponent<score_text_fade>();
		shared["scoreParticle"] = score;
		GameObject invert = Prefab("Invert Screen");
		invert.AddComponent<invert_circle_out>().invertObject = Prefab("Invert Plane");
		shared["invertScreen"] = invert;
		GameObject shield = Prefab("Player Shield");
		shield.AddComponent<player_shield>();
		shield.AddComponent<CircleCollider2D>().radius = 0.5f;
		shield.AddComponent<destroy_after_time>().destroyTime = 1f;
		shared["playerShield"] = shield;
		GameObject laser = Prefab("Laser");
		GameObject line = Obj("Laser Line");
		// Made with Obj rather than Prefab, but parented under the laser template, so it is
		// inactive as well.
		line.transform.parent = laser.transform;
		line.AddComponent<laser_shooter>();
		line.AddComponent<LineRenderer>();
		// One laser template serves all three field names.
		shared["red_laserGameObject"] = shared["redLaser"] = shared["blueLaser"] = laser;
	}

	static GameObject Player(bool scoreScreen)
	{
		Obj("Bullet Holder", "BulletHolder");
		GameObject go = Obj("Player", "Player", 0, -3);
		player p = go.AddComponent<player>();
		p.scoreScreen = scoreScreen;
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
		GameObject cube = Obj("PlayerCube", "PlayerCube");
		cube.transform.parent = go.transform;
		cube.transform.localPosition = new Vector3(0, 0, 0);
		// A 3D BoxCollider at the player's centre. Physics.Raycast meets only BoxCollider objects,
		// so this cube is what a ray can hit on the player.
		cube.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 1);
		p.bulletObject = Bullet("Player Bullet", "PlayerBullet", true);
		p.scoreText = Text("score", 0.9f, 0.9f);
		p.highScoreText = Text("highScore", 0.9f, 0.8f);
		p.continueText = Fading("continues", 0.5f, "", false);
		// Unlike the other fading texts, this one's fade script is enabled at once.
		p.continueText.GetComponent<fade_guitext_in>().enabled = true;
		shared["player"] = go;
		return go;
	}

	static void Stage(int index)
	{
		MainCamera();
		StagePrefabs();
		Player(false);
		Obj("Enemy Holder", "EnemyHolder");
		Obj("Background").AddComponent<rotate_camera>().speed = 5f;
		GameObject logic = Obj("Game Logic", "GameLogic");
		// Stages 1 to 6 get level_one to level_six, and stage 7 gets level_extra.
		logic.AddComponent(levels[index - 1]);
		logic.AddComponent<pause_system>().pauseScreen = Picture("pauseScreen", 1, false);
		Text("fps", 0.95f, 0.02f).gameObject.AddComponent<fps_counter>();

		var ship = new GameObject[shipCounts[index - 1]];
		for (int k = 0; k < ship.Length; k++)
		{
			ship[k] = Prefab("Enemy Ship " + (k + 1), "Enemy");
			ship[k].AddComponent(ships[k]);
			// Ship types are numbered 0 to 7, while bosses use 9 plus the stage, 10 to 16, so the
			// two ranges never overlap.
			ship[k].AddComponent<type_handler>().type = k;
			ship[k].AddComponent<SpriteRenderer>();
			ship[k].AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
			foreach (string child in shipChildren[k]) Obj(child).transform.parent = ship[k].transform;
		}

		// Made with Obj rather than Prefab, so the boss belongs to the scene itself and is hidden
		// by SetActive(false) instead of by the inactive parent.
		GameObject boss = Obj("Boss " + index, "Enemy");
		boss.AddComponent(bosses[index - 1]);
		// Stage 3, for example, gives boss_three with type 12.
		boss.AddComponent<type_handler>().type = 9 + index;
		boss.AddComponent<SpriteRenderer>();
		boss.AddComponent<BoxCollider2D>().size = new Vector2(3f, 2f);
		boss.SetActive(false);
		shared["dialogueText"] = Text("dialogueText", 0.5f, 0.2f, "", 0);
		GameObject dialogueBackground = Obj("dialogueBackground");
		dialogueBackground.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		shared["dialogueBackground"] = dialogueBackground;

		GameObject warning = Obj("Boss Warning");
		warning.AddComponent<GUITexture>().color = new Color(1, 1, 1, 0);
		// A length of 3 instead of AudioClip's default of 1.
		warning.AddComponent<boss_warning>().warningClip = new AudioClip { length = 3f };

		shared["enemyShip"] = ship;
		shared["boss"] = boss;
		shared["bossWarning"] = warning;
		shared["levelDesc"] = Fading("levelDesc", 0.6f, index == 7 ? "Extra Stage" : "Stage " + index, false);
		if (index == 1) shared["controlsText"] = Fading("controlsText", 0.4f, "Arrows: Move  Z: Shoot  X: Shield  Shift: Focus  Esc: Pause", false);
		shared["scoreText"] = Fading("stageScore", 0.5f, "", true);
		shared["timerText"] = Text("timerText", 0.5f, 0.95f);
		foreach (string bar in new[] { "bossHealth", "bossHealthBackground", "bossHealthOverlay" }) shared[bar] = Picture(bar, 0, false);
		// Stages 1 and 2 end here without scrolling backgrounds; stage 3 and later add two.
		if (index < 3) return;
		shared["background1"] = Scrolling("background1", 0.5f, -0.1f);
		shared["background2"] = Scrolling("background2", 1.5f, -0.1f);
	}

	static void ScoreScreen()
	{
		// There is no camera and there are no stage prefabs here, only a player in score-screen
		// mode and the screen's texts.
		Player(true);
		score_screen s = Obj("Score Screen").AddComponent<score_screen>();
		s.scoreText = Text("scoreText", 0.5f, 0.6f);
		s.highScoresText = Text("highScoresText", 0.5f, 0.4f);
		s.continueText = Fading("continueText", 0.2f, "Press SPACE to Continue!", true);
		s.continueText.GetComponent<fade_guitext_in>().enabled = true;
	}

	static void Credits()
	{
		Player(true);
		credits c = Obj("Credits").AddComponent<credits>();
		c.creditsText = Text("creditsText", 0.5f, 0.6f, "Credits");
		c.continueText = Text("continueText", 0.5f, 0.5f, "", 0);
	}

	/// <summary>Gives every public field of the object's scripts that is still unset the scene's shared object of that name, or a blank placeholder of its type.</summary>
	static void Fill(GameObject go)
	{
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = f.GetValue(b);
				// A field counts as unset when it is null or holds a UnityEngine.Object that tests
				// false, as a destroyed one does. Boxed value types are never null, so numbers,
				// bools and vectors are left as they are.
				if (value != null && !(value is UnityEngine.Object && !(UnityEngine.Object)value)) continue;
				object blank;
				// The shared object is used only when its type fits. A GUIText field named
				// scoreText takes the stage's shared text, but a GameObject field of that name
				// gets effect from Blank instead.
				if (!shared.TryGetValue(f.Name, out blank) || !f.FieldType.IsInstanceOfType(blank)) blank = Blank(f.FieldType, f.Name, b.gameObject);
				// Blank returns null for types it does not know, so fields of those types, strings
				// among them, stay unset.
				if (blank != null) f.SetValue(b, blank);
			}
	}

	static object Blank(Type type, string name, GameObject owner)
	{
		if (type == typeof(AudioClip)) return new AudioClip();
		// The AudioSource is added to the script's own object, not to a new one.
		if (type == typeof(AudioSource)) return owner.AddComponent<AudioSource>();
		if (type == typeof(Sprite)) return new Sprite();
		if (type == typeof(Texture2D)) return new Texture2D();
		// These placeholders are new scene objects named after the field, appended to built after
		// the fill pass has taken its copy.
		if (type == typeof(GUIText)) return Text(name, 0.5f, 0.5f);
		if (type == typeof(GUITexture)) return Picture(name);
		if (type == typeof(GameObject)) return effect;
		if (type == typeof(Transform)) return effect.transform;
		// Three entries, the same count as the shared powerUp array.
		if (type == typeof(GameObject[])) return new[] { effect, effect, effect };
		if (type == typeof(Sprite[])) return Enumerable.Range(0, 16).Select(i => new Sprite()).ToArray();
		return null;
	}
}
