using Xunit;

public class StartTests
{
	[Fact]
	public void NewGameAsksForTheHeroAndShowsTheGui()
	{
		Play.NewDevice();
		Play.Start();
		string screen = Play.Type("wait 1", "look");
		Assert.Contains("button \"Boy\"", screen);
		Assert.Contains("texture \"[bottom_panel]\"", screen);
		Assert.Equal("start", Scenes.loadedSceneName);
	}
}
