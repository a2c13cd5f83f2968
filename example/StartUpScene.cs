// The StartUp scene: the kept managers, sign-in and the frame rate.
using UnityEngine;

/// <summary>
/// Builds the objects created at startup, with Root placed under AchievementProcessManager.
/// </summary>
public static class StartUpScene
{
	public static void Build()
	{
		GameObject achievements = Scenes.Make("AchievementProcessManager", null, typeof(AchievementProcessManager));
		Scenes.Make("Root", achievements.transform);
		Scenes.Make("GlobalAdManager", null, typeof(GlobalAdManager));
		Scenes.Make("JoystickConnectionStatus", null, typeof(JoystickConnectionStatus));
		Scenes.Make("SocialPlatformsAuthenticationManager", null, typeof(SocialPlatformsAuthenticationManager));
		// The TargetFrameRate component is given a target of 60.
		Scenes.Make("TargetFrameRate", null, typeof(TargetFrameRate)).GetComponent<TargetFrameRate>().target = 60;
	}
}
