/*
 * Tests starting, saving and ending a game, the top panel, walking and the camera, levelling up,
 * and console commands. NewGame uses a new device, picks the boy and stays on the start shore.
 * Calling Play.Start without NewDevice restarts on the same prefs file, which is how saved games
 * are reloaded. Assertions read the look output, the prefs file and static game objects.
 */
using UnityEngine;
using Xunit;

// Start, continue, save and reset; the top panel, walking, level up and the console
public class StartTests
{
	static void NewGame()
	{
		Play.NewDevice();
		Play.Start();
		Play.Type("wait 1", "click Boy", "wait 1");
	}

	[Fact]
	public void NewGameAsksForTheHeroAndShowsTheGui()
	{
		Play.NewDevice();
		Play.Start();
		string screen = Play.Type("wait 1", "look");
		Assert.Contains("button \"Girl\"", screen);
		// Picking the girl sets gender to female, shows only the female model with the bottom
		// panel and level 1, and stays on start.
		screen = Play.Type("click Girl", "wait 1", "look");
		Assert.Equal("female", Player.instance.GetVar("gender"));
		Assert.Contains("  Female ", screen);
		Assert.DoesNotContain("  Male ", screen);
		Assert.Contains("texture \"[bottom_panel]\"", screen);
		Assert.Contains("label \"1\"", screen);
		Assert.Equal("start", Scenes.loadedSceneName);
	}

	[Fact]
	public void ContinueBringsBackTheSavedGame()
	{
		NewGame();
		// Coins, a tent and 12 experience (level 2), then a save; the restart must bring back the
		// scene, level, experience, gender, coins and entity places.
		Play.Type("exec AddItem coin 15", "exec ChangeScene main", "wait 2", "exec AddEntity tent", "exec AddItem experience 12", "wait 3", "exec Save");
		Play.Start();
		string screen = Play.Type("wait 2", "look");
		Assert.Equal("main", Scenes.loadedSceneName);
		Assert.Equal(2, Player.instance.level);
		Assert.Equal(12, Player.instance.experience);
		Assert.Equal("male", Player.instance.GetVar("gender"));
		Assert.Equal(15, PlayerItems.GetItem("coin").count);
		Assert.Contains("  tent (0.0, 0.0, 0.0)", screen);
		Assert.Contains("  bed (3.0, 0.0, 2.0)", screen);
	}

	[Fact]
	public void SaveButtonSavesAndResetStartsOver()
	{
		Play.NewGameAtHome();
		Play.Type("exec AddItem hammer 1", "wait 3", "click Complete", "wait 2");
		// The save button writes the player profile to the prefs; Reset deletes it and asks for a
		// hero again.
		Play.Type("wait 5", "click Top Panel", "wait 1", "click save");
		Assert.Contains("PROFILE_player", System.IO.File.ReadAllText(Play.prefs));
		string screen = Play.Type("exec Reset", "wait 1", "look");
		Assert.DoesNotContain("PROFILE_player", System.IO.File.ReadAllText(Play.prefs));
		Assert.Contains("button \"Boy\"", screen);
	}

	[Fact]
	public void AutosaveSavesEveryMinuteButNotOverAWindowNorOnTheShore()
	{
		NewGame();
		// 61 seconds on the start shore saves nothing. At home it saves, but not while the
		// level-up window from 12 experience is open.
		Assert.DoesNotContain("Profile - saved", Play.Type("wait 61"));
		Play.Type("exec ChangeScene main", "wait 3", "click OK");
		Assert.Contains("Profile - saved", Play.Type("wait 61"));
		Play.Type("exec AddItem experience 12", "wait 3");
		Assert.DoesNotContain("Profile - saved", Play.Type("wait 61"));
	}

	[Fact]
	public void TopPanelTogglesSoundAndGoesToTheIsland()
	{
		Play.NewGameAtHome();
		// Sound off is kept in the prefs; the top panel's island button and home go there and
		// back.
		Play.Type("click Top Panel", "wait 1", "click sound_on");
		Assert.False(Sound.soundEnabled);
		Assert.Contains("\"SOUND\":\"off\"", System.IO.File.ReadAllText(Play.prefs));
		Play.Type("click island", "wait 1", "click agree", "wait 2");
		Assert.Equal("island_1", Scenes.loadedSceneName);
		Play.Type("click home", "wait 1", "click agree", "wait 2");
		Assert.Equal("main", Scenes.loadedSceneName);
	}

	[Fact]
	public void QuitAsksThenEndsTheGame()
	{
		NewGame();
		// Escape asks first; agreeing ends the analytics session and quits the host.
		string screen = Play.Type("key Escape", "look");
		Assert.Contains("label \"Leave the island for now?\"", screen);
		screen = Play.Type("click agree", "wait 1");
		Assert.Contains("Flurry - end session", screen);
		Assert.True(Host.quit);
	}

	[Fact]
	public void TapWalksTheCharacterAndTheCameraFollows()
	{
		NewGame();
		Vector3 camera = Camera.main.transform.position;
		// Half a second into a walk to (6, -4) the character's x is between 0.5 and 5.5. After
		// five seconds it is within 0.5 of the target, and the camera has moved by the same
		// offset.
		Play.Type("tap 6 -4", "wait 0.5");
		Vector3 halfway = PlayerCharacter.instance.character.transform.position;
		Play.Type("wait 5");
		Vector3 end = PlayerCharacter.instance.character.transform.position;
		Assert.True(halfway.x > 0.5f && halfway.x < 5.5f);
		Assert.True(Vector3.Distance(end, new Vector3(6, 0, -4)) < 0.5f);
		Assert.True(Vector3.Distance(Camera.main.transform.position - camera, end) < 0.5f);
		// A new tap mid-walk sends the character to (3, -3) instead.
		Play.Type("tap 0 0", "wait 0.5", "tap 3 -3", "wait 4");
		Assert.True(Vector3.Distance(PlayerCharacter.instance.character.transform.position, new Vector3(3, 0, -3)) < 0.5f);
		// Scrolling sets the zoom to 5; dragging the ground pans the camera more than 0.2.
		Play.Type("scroll 1", "wait 1");
		Assert.Equal(5, IsoCameraZoom.instance.zoom);
		camera = Camera.main.transform.position;
		Play.Type("drag Ground 3 -3", "wait 1");
		Assert.True(Vector3.Distance(Camera.main.transform.position, camera) > 0.2f);
	}

	[Fact]
	public void ExperienceRaisesTheLevelAndShowsItsRewards()
	{
		NewGame();
		// 12 experience gives level 2 with its rewards: 1 crystal, 1 dragon energy and the tent
		// listed.
		string screen = Play.Type("exec AddItem experience 12", "wait 3", "look");
		Assert.Equal(2, Player.GetLevel());
		Assert.Contains("label \"Level up!\"", screen);
		Assert.Contains("label \"1 [crystal]\"", screen);
		Assert.Contains("label \"Tent\"", screen);
		Assert.Equal(1, PlayerItems.GetItem("crystal").count);
		Assert.Equal(1, PlayerItems.GetItem("dragon_energy").count);
	}

	[Fact]
	public void ConsoleCommandsReachTheGame()
	{
		NewGame();
		// AddItem without a count adds one, so 10 + 1 = 11. ChangeScene takes a spawn point after
		// a comma, which here places the character at (2, 0, -6).
		Play.Type("exec AddItem coin 10", "exec AddItem coin", "exec ChangeScene main,SpawnPointStart", "wait 2", "exec AddEntity tent");
		Assert.Equal(11, PlayerItems.GetItem("coin").count);
		Assert.Equal("main", Scenes.loadedSceneName);
		Assert.Equal(new Vector3(2, 0, -6), PlayerCharacter.instance.character.transform.position);
		Assert.NotNull(PlayerEntities.GetEntityByName("tent"));
	}
}
