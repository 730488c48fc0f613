/*
 * Plays through quests and what they open: a quest that becomes completable on its own once its
 * item is held, mail sent from the mailbox, book pages, dragon flights picked on the map, the
 * dungeon scene, dragon costumes, the boat's storm trip, and scene objects that change after a
 * quest. Two helpers set up shared starting points. AnvilQuestDone finishes the first quest at
 * home. DragonReadyToFly builds the nest, ends the dragon's timer and feeds it. Each test then
 * reads the look output and the game's static objects after its typed commands.
 */
using UnityEngine;
using Xunit;

// Quests, mailbox, book, map and dragon flights, the boat's first flight, dungeon
public class QuestTests
{
	// Home with the anvil quest done: the mail quest and the second book page come
	static void AnvilQuestDone()
	{
		Play.NewGameAtHome();
		// Holding the hammer and reloading main makes the quest completable, and Complete accepts
		// it.
		Play.Type("exec AddItem hammer 1", "exec ChangeScene main", "wait 3", "click Complete", "wait 2");
	}

	// A dragon at home, rested and fed, ready to fly
	static EntityState DragonReadyToFly()
	{
		// Four wood pay for the nest; Play.Use both selects and uses an entity in one call.
		Play.Type("exec AddItem wood 4");
		Play.Use("nest");
		Play.Type("click agree", "wait 2");
		EntityState dragon = PlayerEntities.GetEntityByName("dragon").state;
		// Ending the dragon's timer skips its wait, so feeding can follow at once.
		dragon.TimerEnd();
		Play.Type("exec AddItem dragon_food 1");
		Play.Use("dragon");
		Play.Type("click agree", "wait 1");
		return dragon;
	}

	[Fact]
	public void ACompletableQuestOpensByItselfAndGivesItsRewards()
	{
		// This test starts by hand rather than with NewGameAtHome, which clicks OK before the
		// new-quest window can be read.
		Play.NewDevice();
		Play.Start();
		string screen = Play.Type("wait 1", "click Boy", "exec ChangeScene main", "wait 2", "look");
		Assert.Contains("label \"An anvil [quest_new]\"", screen);
		Play.Type("click OK", "wait 1");
		Assert.Contains("button \"[quest]\"", Play.Type("look"));
		// Once the hammer is held, the quest turns completable within the wait and shows its
		// rewards: an anvil and 50 coins.
		screen = Play.Type("exec AddItem hammer 1", "wait 3", "look");
		Assert.Contains("label \"An anvil [quest_done]\"", screen);
		Assert.Contains("label \"Well done!\"", screen);
		Assert.Contains("label \"[anvil]\"", screen);
		Assert.Contains("label \"50 [coin]\"", screen);
		// Completing takes the hammer, pays 50 coins and 5 experience, logs an analytics event and
		// starts the boat quest.
		screen = Play.Type("click Complete", "wait 2");
		Assert.Contains("Flurry event: questComplete questName=MAIN_ANVIL", screen);
		Assert.True(PlayerQuests.IsQuestCompleted("MAIN_ANVIL"));
		Assert.Equal(0, PlayerItems.GetItem("hammer").count);
		Assert.Equal(50, PlayerItems.GetItem("coin").count);
		Assert.Equal(5, Player.instance.experience);
		Assert.NotNull(PlayerQuests.GetPlayerQuest("ISLAND_1_BOAT"));
		Assert.False(GuiQuests.instance.display);
	}

	[Fact]
	public void MailIsSentFromTheMailbox()
	{
		AnvilQuestDone();
		Assert.Equal("mail", Mailbox.entityState.currentState.name);
		string screen = Play.Type("click mail_new", "wait 1", "look");
		Assert.Contains("label \"<b>A broken boat</b>\"", screen);
		// The held count shows in red, 0 of 3 wood, so Send is disabled; the reward is a saw
		// recipe.
		Assert.Contains("label \"<color=#B00000>0</color> / 3\"", screen);
		Assert.Contains("label \"1 (recipe) [saw]\"", screen);
		Assert.Contains("button \"Send [agree]\" (disabled)", screen);
		// The mail button comes back once three wood are held and main is reloaded.
		Assert.Contains("button \"[mail]\"", Play.Type("click Close", "exec AddItem wood 3", "exec ChangeScene main", "wait 3", "look"));
		// Sending completes the boat quest, gives the saw and turns the mailbox to empty.
		Play.Type("click mail", "wait 1", "click Send", "wait 2");
		Assert.True(PlayerQuests.IsQuestCompleted("ISLAND_1_BOAT"));
		Assert.Equal(1, PlayerItems.GetItem("saw").count);
		Assert.Equal("empty", Mailbox.entityState.currentState.name);
	}

	[Fact]
	public void BookShowsThePagesReachedAndTurnsThem()
	{
		AnvilQuestDone();
		// The book opens at the last page reached, which has no Next. Back shows the earlier page,
		// which has Next, and opening the book clears its new flag.
		string screen = Play.Type("click book_new", "wait 1", "look");
		Assert.Contains("label \"The smith\"", screen);
		Assert.DoesNotContain("Next", screen);
		screen = Play.Type("click Back", "look");
		Assert.Contains("label \"The shore\"", screen);
		Assert.Contains("button \"Next\"", screen);
		Assert.False(GuiBook.isNew);
	}

	[Fact]
	public void TheDragonFliesToAnIslandFromTheMapAndTheHomeButtonComesBack()
	{
		Play.NewGameAtHome();
		DragonReadyToFly();
		string screen = Play.Use("dragon") + Play.Type("look");
		// Each map place shows why it is locked: a level, a quest, or coming soon.
		Assert.Contains("button \"<size=18>Green island</size>\n Level 2 [map_island_1]\" (disabled)", screen);
		Assert.Contains("button \"<size=18>Dungeon</size>\n Quest needed [map_dungeon]\" (disabled)", screen);
		Assert.Contains("button \"<size=18>Far island</size>\n Coming soon [map_island_2]\" (disabled)", screen);
		// 12 experience passes the level-2 threshold of 10 that RulesTests checks; Modal closes
		// the level-up window.
		Play.Type("click Close", "exec AddItem experience 12", "wait 3", "click Modal");
		Vector3 stood = PlayerEntities.GetEntityByName("dragon").transform.position;
		Play.Use("dragon");
		Play.Type("click Green island", "wait 5");
		Assert.Equal("island_1", Scenes.loadedSceneName);
		Assert.Equal("fly", PlayerEntities.GetEntityByName("dragon").state.currentState.name);
		// On the island the dragon shows fly, while the full list of saved entities still gives
		// its state as rest.
		Assert.Equal("rest", ((JSONObject)PlayerEntities.GetFullEntitiesList().list.Find(e => e.GetField("asset").str == "dragon")).GetField("state").str);
		// Going home restores main with the dragon at the place stored before the flight.
		Play.Type("click home", "wait 1", "click agree", "wait 3");
		Assert.Equal("main", Scenes.loadedSceneName);
		Assert.Equal(stood, PlayerEntities.GetEntityByName("dragon").transform.position);
	}

	[Fact]
	public void TheDungeonIsBuiltWhenItLoads()
	{
		Play.NewGameAtHome();
		// Loading the dungeon builds its walls, and none of the home entities, such as the bed,
		// are there.
		Play.Type("exec ChangeScene dungeon", "wait 3");
		Assert.NotNull(GameObject.Find("Wall"));
		Assert.Null(GameObject.Find("bed"));
	}

	[Fact]
	public void TheDragonComesOnceAndWearsTheCraftedCostumeAcrossScenes()
	{
		Play.NewGameAtHome();
		DragonReadyToFly();
		// Exactly one dragon exists after using the nest.
		Assert.Single(System.Array.FindAll(PlayerEntities.GetPlayerEntities(), e => e.name == "dragon"));
		// Selects the dragon if another entity is the current target, before its upgrade button is
		// clicked.
		if (Control.currentTarget.name != "dragon") Play.Type("tap dragon");
		// Energy and a crystal are held before crafting; Create makes the fire costume, dresses
		// the dragon in it and keeps one in the items.
		Play.Type("exec AddItem dragon_energy 1", "exec AddItem crystal 1", "click dragon_upgrade", "wait 3");
		Assert.True(GuiCraft.instance.display);
		Play.Type("click Create", "wait 2");
		Assert.Equal("costume_fire", Player.instance.GetVar("costume"));
		Assert.Equal(1, PlayerItems.GetItem("costume_fire").count);
		Play.Type("exec ChangeScene island_1", "wait 3");
		// In another scene the dragon is at scale 1. Switching to ice brings the fire costume
		// count from 1 to 0 and the scale to 0.9.
		Assert.Equal(new Vector3(1, 1, 1), PlayerEntities.GetEntityByName("dragon").transform.localScale);
		Play.Type("exec DragonCustomize costume_ice", "wait 1");
		Assert.Equal("costume_ice", Player.instance.GetVar("costume"));
		Assert.Equal(0, PlayerItems.GetItem("costume_fire").count);
		Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), PlayerEntities.GetEntityByName("dragon").transform.localScale);
	}

	[Fact]
	public void TheBoatSailsIntoTheStormAndLandsAtHome()
	{
		Play.NewDevice();
		Play.Start();
		// A new player on the start shore: two wood repair the boat, and a further tap sails it.
		Play.Type("wait 1", "click Boy", "wait 1", "exec AddItem wood 2", "tap boat", "tap boat", "wait 4", "click agree", "wait 1", "tap boat", "wait 10");
		// Mid-trip the boat camera is active, tilted 20 to 25 degrees, with storm and lightning
		// but no clouds.
		Assert.Contains("world: camera BoatCamera", Play.Type("look"));
		Assert.InRange(GameCamera.current.transform.eulerAngles.x, 20, 25);
		Assert.NotNull(GameObject.Find("storm"));
		Assert.NotNull(GameObject.Find("lightning"));
		Assert.Null(GameObject.Find("clouds"));
		// Six more seconds land the character at home at (2, 0, -6), the same point
		// SpawnPointStart gives in StartTests, with the main camera and GUI back.
		Play.Type("wait 6");
		Assert.Equal("main", Scenes.loadedSceneName);
		Assert.Equal(new Vector3(2, 0, -6), PlayerCharacter.instance.character.transform.position);
		Assert.Contains("world: camera Main Camera", Play.Type("look"));
		Assert.True(Gui.display);
	}

	[Fact]
	public void TheCatAndTheCrateChangeOnceTheBoatQuestIsDone()
	{
		AnvilQuestDone();
		Assert.NotNull(GameObject.Find("cat"));
		// Sending the mail finishes the boat quest. After a reload the cat is gone, and the crate
		// is disabled and shows no selection mark.
		Play.Type("exec AddItem wood 3", "click mail", "wait 1", "click Send", "wait 2", "exec ChangeScene main", "wait 3");
		Assert.Null(GameObject.Find("cat"));
		Assert.Equal("disable", PlayerEntities.GetEntityByName("crate").state.currentState.name);
		Assert.DoesNotContain("Mark", Play.Type("tap crate", "look"));
		// A save and a restart must keep both changes.
		Play.Type("exec Save");
		Play.Start();
		Play.Type("wait 3");
		Assert.Null(GameObject.Find("cat"));
		Assert.Equal("disable", PlayerEntities.GetEntityByName("crate").state.currentState.name);
	}
}
