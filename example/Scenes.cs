// The scenes the example can load, and the platform's achievement list, as the project's configuration holds them.
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Registers every loadable scene and the achievement list, and builds the plain GameObjects that
/// the scene builders use.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Each scene name maps to a builder; TheEnd builds nothing. Levels and achievements are
	/// registered after the menu scenes.
	/// </summary>
	public static void RegisterAll()
	{
		Engine.RegisterScene("StartUp", StartUpScene.Build);
		Engine.RegisterScene("MainMenu", MainMenuScene.Build);
		Engine.RegisterScene("TheEnd", () => { });
		LevelScenes.RegisterAll();
		RegisterAchievements();
	}

	/// <summary>Starts a run on a fresh world: the scenes registered, the given one loaded and begun.</summary>
	public static void Start(string scene)
	{
		RegisterAll();
		SceneManager.LoadScene(scene);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>
	/// Each fixed-goal id gets the ACHIEVEMENT_ID_ prefix and 0; the other eleven ids pass their
	/// own numbers.
	/// </summary>
	static void RegisterAchievements()
	{
		string[] bools = { "BEAT_BEE_THOR", "BEAT_GOMOKU", "BEAT_BORZANDAR", "BEAT_LEVEL_WITHOUT_KILLING", "BEAT_LEVEL_WITHOUT_BREAKING",
			"BEAT_LEVEL_30_UNDER_TWO_MINUTES", "BEAT_CHALLENGE_UNDER_40_SECONDS", "READ_INFO" };
		foreach (string id in bools)
		{
			PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_" + id, 0);
		}
		PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_SAVE_ALL_VILLAGERS_ACT_1", 30);
		PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_SAVE_ALL_VILLAGERS_ACT_2", 30);
		PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_SAVE_ALL_VILLAGERS_ACT_3", 30);
		PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_FIND_ALL_CHESTS_ACT_1", 10);
		PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_FIND_ALL_CHESTS_ACT_2", 10);
		PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_FIND_ALL_CHESTS_ACT_3", 10);
		PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_KILL_ENEMIES", 500);
		PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_BREAK_BOXES_AND_VASES", 1000);
		PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_COMPLETE_ALL_CHALLENGE_LEVELS", 9);
		PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_THREE_STARS_ALL_CHALLENGE_LEVELS", 9);
		PlayGamesPlatform.Instance.AddAchievement("ACHIEVEMENT_ID_GET_ALL_CARDS", 10);
	}

	/// <summary>
	/// SetParent with false keeps the local position rather than the world one; a null parent
	/// leaves the object at the root. Components are added in the order given.
	/// </summary>
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject made = new GameObject(name);
		if (parent != null)
		{
			made.transform.SetParent(parent, false);
		}
		foreach (Type component in components)
		{
			made.AddComponent(component);
		}
		return made;
	}
}
