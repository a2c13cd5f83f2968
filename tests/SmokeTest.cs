using UnityEngine.SceneManagement;
using Xunit;

public class SmokeTest : GameTest
{
	[Fact]
	public void StartsInMainMenu()
	{
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Play("click OptionsButton");
		Assert.Equal(GuiManagerMainMenu.MenuState.Options, UnitySingleton<GuiManagerMainMenu>.Instance.menuState);
	}
}
