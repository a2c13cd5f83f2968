// The level scenes World<w>_<l>, TimeLevel_<n> and BossLevel_<w>: the objects their scene files hold.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers one builder per level scene name. Every scene of a kind is built the same way: a
/// shared base set of objects, plus extra pieces chosen by kind.
/// </summary>
public static class LevelScenes
{
	enum Kind
	{
		Adventure,
		Challenge,
		Boss
	}

	/// <summary>
	/// Copied into the first three GameManager villagers, so the villagers array must already hold
	/// at least three entries when the component is added.
	/// </summary>
	static readonly string[] villagerNames = { "Alda", "Bram", "Cora" };

	/// <summary>
	/// Registers 30 world levels, 3 boss levels and 9 time levels, 42 scenes in all. The builder
	/// lambdas don't use world or level, so for example World1_1 and World3_10 get the same
	/// objects.
	/// </summary>
	public static void RegisterAll()
	{
		for (int world = 1; world <= 3; world++)
		{
			for (int level = 1; level <= 10; level++)
			{
				Engine.RegisterScene("World" + world + "_" + level, () => Build(Kind.Adventure));
			}
			Engine.RegisterScene("BossLevel_" + world, () => Build(Kind.Boss));
		}
		for (int level = 1; level <= 9; level++)
		{
			Engine.RegisterScene("TimeLevel_" + level, () => Build(Kind.Challenge));
		}
	}

	/// <summary>
	/// Managers is a root object tagged "Managers" that holds GameManager and GuiManager, plus
	/// TimeLevelManager in challenge scenes or BossManager in boss scenes. Challenge scenes get
	/// three sacks and no enemy. Boss scenes also get a Boss with 50 health at x 170.
	/// </summary>
	static void Build(Kind kind)
	{
		GameObject managers = Make("Managers", null, typeof(AudioSource), typeof(AudioManager), typeof(InputManager));
		managers.tag = "Managers";
		GameManager gameManager = Make("GameManager", managers, typeof(GameManager)).GetComponent<GameManager>();
		for (int i = 0; i < villagerNames.Length; i++)
		{
			gameManager.villagers[i].villagerName = villagerNames[i];
		}
		Make("GuiManager", managers, typeof(GuiManager));
		if (kind == Kind.Challenge)
		{
			TimeLevelManager timeLevelManager = Make("TimeLevelManager", managers, typeof(TimeLevelManager)).GetComponent<TimeLevelManager>();
			// Sixty seconds in total, with stopwatch thresholds of 45, 30 and 15 passed in that
			// order.
			timeLevelManager.timeLimit = 60;
			timeLevelManager.stopwatchTimes = new float[] { 45, 30, 15 };
		}
		else if (kind == Kind.Boss)
		{
			Make("BossManager", managers, typeof(BossManager));
		}

		Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		Make("Player", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(CharacterController2D)).tag = "Player";
		LevelObjects();
		if (kind == Kind.Challenge)
		{
			Sacks(3);
		}
		else
		{
			Enemy();
		}
		if (kind == Kind.Boss)
		{
			Trigger("Boss", 170, typeof(BossHealth)).GetComponent<BossHealth>().health = 50;
		}

		// The UI instantiater subtype is chosen by kind. Fill takes the shared base type and adds
		// the subtype's extra pieces by checking which subtype it got.
		Type instantiater = kind == Kind.Adventure ? typeof(AdventureLevelUIElementInstantiater)
			: kind == Kind.Challenge ? typeof(ChallangeLevelUIElementInstantiater)
			: typeof(BossLevelUIElementInstantiater);
		LevelUi.Fill((IngameUIElementsInstantiater)Make("UIElements", null, instantiater).GetComponent(instantiater));

		// MainTheme is created only when FindObjectOfType finds no PlayMainTheme already present.
		if (UnityEngine.Object.FindObjectOfType<PlayMainTheme>() == null)
		{
			Make("MainTheme", null, typeof(AudioSource), typeof(PlayMainTheme));
		}
	}

	/// <summary>
	/// A null parent makes the object a root.
	/// </summary>
	static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		return Scenes.Make(name, parent == null ? null : parent.transform, components);
	}

	/// <summary>
	/// SpriteRenderer is added before the requested components, and the position is local to the
	/// parent.
	/// </summary>
	static GameObject Sprite(string name, GameObject parent, float x, float y, params Type[] components)
	{
		GameObject sprite = Make(name, parent, components.Prepend(typeof(SpriteRenderer)).ToArray());
		sprite.transform.localPosition = new Vector3(x, y, 0);
		return sprite;
	}

	/// <summary>
	/// A root sprite with a BoxCollider2D at (x, 0).
	/// </summary>
	static GameObject Trigger(string name, float x, params Type[] components)
	{
		return Sprite(name, null, x, 0, components.Prepend(typeof(BoxCollider2D)).ToArray());
	}

	/// <summary>
	/// The pieces are placed along x every 10 units, from 10 to 160, each under its own name, so
	/// commands can find them by name or path.
	/// </summary>
	static void LevelObjects()
	{
		LevelDoor("DoorA", 10);
		LevelDoor("DoorB", 30);
		Trigger("Lever", 40, typeof(SpriteAnimator), typeof(Lever));
		Trigger("Key", 50, typeof(CollectKey));
		Trigger("Door", 60, typeof(Door));
		Trigger("HiddenPlace", 70, typeof(HiddenPlaceTrigger));
		Trigger("SwordActivator", 80, typeof(SwordAttackActivator));
		Trigger("SpellActivator", 90, typeof(SpellAttackActivator));
		Ground("TrapGround", 100, true);
		Ground("CrumblingGround", 110, false);

		GameObject sign = Trigger("TutorialSign", 120, typeof(TutorialSign));
		GameObject panel = Make("TutorialPanel", sign, typeof(RectTransform), typeof(Image), typeof(CanvasGroup), typeof(FadeCanvasGroup), typeof(TutorialPanelController));
		sign.GetComponent<TutorialSign>().tutorialPanelController = panel.GetComponent<TutorialPanelController>();

		GameObject swipe = Trigger("SwipeDownHint", 130, typeof(SwipeDownFingerAnimation));
		SwipeDownFingerAnimation swipeAnimation = swipe.GetComponent<SwipeDownFingerAnimation>();
		swipeAnimation.arrowSign = Sprite("SwipeArrow", swipe, 0, 1).GetComponent<SpriteRenderer>();
		swipeAnimation.fingerSign = Sprite("SwipeFinger", swipe, 0, 2, typeof(Animation)).GetComponent<SpriteRenderer>();

		Make("Particles", null, typeof(ParticleSystem), typeof(KillParticleSystem));

		GameObject spider = Sprite("Spider", null, 140, 5, typeof(SpiderRope));
		SpiderRope spiderRope = spider.GetComponent<SpiderRope>();
		// The rope is an object made with Engine.CreatePrefab and gets a SpriteRenderer; the
		// rope's start point is an empty child of the spider and its end point is a sprite 3 units
		// below it.
		spiderRope.rope = Engine.CreatePrefab("SpiderThread");
		spiderRope.rope.AddComponent<SpriteRenderer>();
		spiderRope._startPoint = Make("SpiderRopeStart", spider).transform;
		spiderRope._endPoint = Sprite("SpiderBody", spider, 0, -3).transform;

		Trigger("Box", 160, typeof(BoxesAndVasesDestroy));
	}

	/// <summary>
	/// The health bar starts at the same 30 as the enemy's EnemyHealth. Its red bar is a child
	/// sprite at the bar's own origin.
	/// </summary>
	static void Enemy()
	{
		GameObject enemy = Trigger("Enemy", 150, typeof(EnemyHealth));
		enemy.GetComponent<EnemyHealth>().health = 30;
		GameObject bar = Sprite("EnemyHealthBar", enemy, 0, 1.5f, typeof(EnemiesHealthBar));
		bar.GetComponent<EnemiesHealthBar>().health = 30;
		bar.GetComponent<EnemiesHealthBar>().redBar = Sprite("EnemyRedBar", bar, 0, 0).transform;
	}

	/// <summary>
	/// Both doors get doorId 1. The enter button's onClick calls the trigger's EnterDoor, so "click
	/// DoorAEnterButton" reaches EnterDoor through the Button.
	/// </summary>
	static void LevelDoor(string name, float x)
	{
		GameObject door = Trigger(name, x, typeof(LevelDoorTrigger));
		LevelDoorTrigger trigger = door.GetComponent<LevelDoorTrigger>();
		trigger.doorId = 1;
		trigger.spawnPoint = Make(name + "Spawn", door).transform;
		trigger.tapToEnter = Sprite(name + "TapToEnter", door, 0, 2).GetComponent<SpriteRenderer>();
		GameObject canvas = Make(name + "Canvas", door, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
		Make(name + "EnterButton", canvas, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(trigger.EnterDoor);
	}

	/// <summary>
	/// The ground collapses after 0.5 and has a re-enable wait of 2; only TrapGround is passed
	/// canReEnable true. Its two halves sit at -0.5 and 0.5 under a "_Sprites" child.
	/// </summary>
	static void Ground(string name, float x, bool canReEnable)
	{
		GameObject ground = Trigger(name, x, typeof(TrapGround));
		TrapGround trap = ground.GetComponent<TrapGround>();
		trap.waitTimeForCollapse = 0.5f;
		trap.canReEnable = canReEnable;
		trap.waitTimeForReEnable = 2;
		GameObject sprites = Make("_Sprites", ground);
		Sprite(name + "Left", sprites, -0.5f, 0);
		Sprite(name + "Right", sprites, 0.5f, 0);
	}

	/// <summary>
	/// The ceiling is on layer 8 at y 10. Each rope's mask 1 &lt;&lt; 8 = 256 selects only layer 8,
	/// the ceiling's layer. With a count of 3, Sack_1 to Sack_3 sit at x 20, 40 and 60, each with
	/// 10 health.
	/// </summary>
	static void Sacks(int count)
	{
		GameObject ceiling = Make("Ceiling", null, typeof(BoxCollider2D));
		ceiling.transform.position = new Vector3(0, 10, 0);
		ceiling.layer = 8;
		GameObject enemies = Make("ENEMIES", null);
		for (int i = 1; i <= count; i++)
		{
			GameObject sack = Sprite("Sack_" + i, enemies, 20 * i, 4, typeof(BoxCollider2D), typeof(EnemyHealth));
			sack.GetComponent<EnemyHealth>().health = 10;
			GameObject rope = Sprite("Sack_" + i + "_Rope", sack, 0, 1, typeof(SackRope));
			rope.GetComponent<SackRope>().layerMask = 1 << 8;
		}
	}
}
