/*
 * Drives the game through typed commands to test placed entities: selecting them with taps, using
 * them so their states take items, run timers and drop items, paying clocks to end a timer, and
 * moving, rotating and packing them. xUnit builds a new test-class instance for every test, so
 * each constructor starts every test on a new device, at home, in a new game. Results are read
 * from the text a "look" command prints and from static game objects such as PlayerItems,
 * PlayerEntities and each entity's EntityState. The second class tests the rules under these jobs:
 * tool wear, level-limited required items, saving and each entity's drop table.
 */
using UnityEngine;
using Xunit;

// Entities: select, use, timers, drops, speed-up, move, rotate, pack
public class EntityTests
{
	public EntityTests()
	{
		Play.NewGameAtHome();
	}

	/// <summary>
	/// Looks the entity up by name on every call, so callers always see the entity that has that
	/// name now. If no entity has the name, GetEntityByName returns null (the pack test relies on
	/// this), and reading its state then throws.
	/// </summary>
	static EntityState State(string name)
	{
		return PlayerEntities.GetEntityByName(name).state;
	}

	[Fact]
	public void TapSelectsAnEntityAndTappingElsewhereMovesOrHidesIt()
	{
		// The first tap selects the garden. Its name label sits at y 1.0 and its hint just below
		// at y 0.8, over the same x and z, and the buttons it offers are listed.
		string screen = Play.Type("tap garden", "look");
		Assert.Contains("LabelName (4.0, 1.0, -2.0) \"Garden\"", screen);
		Assert.Contains("LabelHint (4.0, 0.8, -2.0) \"Tap to sow seeds\"", screen);
		Assert.Contains("button \"[plant]\"", screen);
		Assert.Contains("button \"[move]\"", screen);
		Assert.DoesNotContain("button \"[rotate]\"", screen);
		// Tapping another entity moves the selection: the tree's hint replaces the garden's, the
		// tree offers no move button, and the garden's labels are gone.
		screen = Play.Type("tap tree", "look");
		Assert.Contains("\"Tap to chop\"", screen);
		Assert.DoesNotContain("button \"[move]\"", screen);
		Assert.DoesNotContain("Garden", screen);
		Assert.DoesNotContain("Mark", Play.Type("tap rocks", "look"));
	}

	[Fact]
	public void UsingTheGardenTakesSeedsRunsItsTimerAndDropsBerries()
	{
		// Selecting takes one tap and using takes a second; the wait lets the required-items
		// window open.
		Play.Type("exec AddItem seed 3", "tap garden", "tap garden", "wait 3");
		string screen = Play.Type("look");
		// Held over needed: three seeds against the two the plant state asks for, so agreeing
		// leaves 3 − 2 = 1.
		Assert.Contains("label \"3 / 2\"", screen);
		Play.Type("click agree", "wait 1");
		Assert.Equal(1, PlayerItems.GetItem("seed").count);
		Assert.True(State("garden").timerOn);
		// The time label takes the hint's place and counts down from 5:00; 4:59 is accepted
		// because a second may pass before the look.
		Assert.Matches("LabelTime \\(4.0, 0.8, -2.0\\) \"0:0(5:00|4:59)\"", Play.Type("look"));
		// Ending the timer directly skips the five minutes and moves the garden to harvest.
		State("garden").TimerEnd();
		Assert.Equal("harvest", State("garden").currentState.name);
		Play.Type("tap garden", "wait 4");
		// The berry count is random, so only the range 2 to 4 is asserted; the garden then goes
		// back to plant.
		Assert.InRange(PlayerItems.GetItem("berry").count, 2, 4);
		Assert.Equal("plant", State("garden").currentState.name);
	}

	[Fact]
	public void BedSleepsAndGivesControlBack()
	{
		// The bed texture shows while the sleep runs; two seconds later it is gone and both
		// control and the GUI are back.
		string screen = Play.Type("tap bed", "click sleep", "wait 2", "look");
		Assert.Contains("texture \"[bed]\"", screen);
		screen = Play.Type("wait 2", "look");
		Assert.DoesNotContain("texture \"[bed]\"", screen);
		Assert.True(Control.enableControl && Gui.display);
	}

	[Fact]
	public void SpeedUpPaysClocksAndEndsTheTimer()
	{
		// Two clocks cannot pay the speed-up, which the disabled agree button shows.
		Play.Type("exec AddItem seed 2", "exec AddItem clock 2", "tap garden", "tap garden", "wait 3", "click agree", "wait 1");
		Play.Type("click speed_up", "wait 1");
		Assert.Contains("button \"[agree]\" (disabled)", Play.Type("look"));
		// A third clock makes the price payable. Paying all three leaves 0, ends the timer and
		// puts the garden in harvest with no wait.
		Play.Type("click cancel", "exec AddItem clock 1", "click speed_up", "wait 1", "click agree", "wait 1");
		Assert.False(State("garden").timerOn);
		Assert.Equal(0, PlayerItems.GetItem("clock").count);
		Assert.Equal("harvest", State("garden").currentState.name);
	}

	[Fact]
	public void MoveConfirmKeepsCancelPutsBackAndOverlapsAreRefused()
	{
		// Drag arguments are ground x and z; at (4, -2.5) the bed overlaps another entity, so no
		// agree button is offered.
		Play.Type("tap bed", "click move", "drag bed 4 -2.5");
		Assert.DoesNotContain("[agree]", Play.Type("look"));
		Play.Type("drag bed 0 3", "click agree");
		Assert.Equal(new Vector3(0, 0, 3), PlayerEntities.GetEntityByName("bed").transform.position);
		// Cancelling after a drag puts the bed back at its last agreed place, (0, 0, 3), and turns
		// move mode off.
		Play.Type("tap bed", "click move", "drag bed -2 -2", "click cancel");
		Assert.Equal(new Vector3(0, 0, 3), PlayerEntities.GetEntityByName("bed").transform.position);
		Assert.False(ControlMoveTarget.enable);
	}

	[Fact]
	public void RotateStepsAndPackPutsTheEntityAway()
	{
		Play.Type("tap bed", "click rotate");
		// Each rotate click turns the bed 90 degrees about the vertical axis; the angle is rounded
		// because Euler angles come back as floats.
		Assert.Equal(90, Mathf.Round(PlayerEntities.GetEntityByName("bed").transform.eulerAngles.y));
		Play.Type("click rotate");
		Assert.Equal(180, Mathf.Round(PlayerEntities.GetEntityByName("bed").transform.eulerAngles.y));
		// Packing removes the entity and adds one bed item; after saving, the saved entities list
		// no longer names it.
		Play.Type("click pack", "exec Save");
		Assert.Null(PlayerEntities.GetEntityByName("bed"));
		Assert.Equal(1, PlayerItems.GetItem("bed").count);
		Assert.DoesNotContain("\"bed\"", Profile.data.GetField("entities").ToString());
	}
}

// The state rules under the jobs
public class EntityStateTests
{
	public EntityStateTests()
	{
		Play.NewGameAtHome();
	}

	[Fact]
	public void ToolsWearWithEachChopAndTheTreeGrowsAfterItsLastDrop()
	{
		// One chop adds 20 to the axe's usage, counts one drop and grants exactly 2 experience.
		Play.Type("exec AddItem axe 1", "tap tree", "tap tree", "wait 5");
		EntityState tree = PlayerEntities.GetEntityByName("tree").state;
		Assert.Equal(20, PlayerItems.GetItem("axe").usage);
		Assert.Equal(1, tree.currentDrops);
		Assert.InRange(PlayerItems.GetItem("wood").count, 1, 2);
		Assert.InRange(Player.instance.experience, 2, 2);
		// Two more chops bring usage to 60, which is 20 per chop. After its last drop the tree
		// turns to grow with its timer running.
		Play.Type("tap tree", "wait 3", "tap tree", "wait 3");
		Assert.Equal(60, PlayerItems.GetItem("axe").usage);
		Assert.Equal("grow", tree.currentState.name);
		Assert.True(tree.timerOn);
	}

	[Fact]
	public void RequiredItemsKeepToTheirLevelRange()
	{
		EntityState garden = PlayerEntities.GetEntityByName("garden").state;
		// Limiting the first required item to levels 2 to 5 takes it out of play for this new,
		// lower-level player. Using the garden then starts the timer at once, with no
		// required-items window.
		garden.currentState.requiredItems[0].minLevel = 2;
		garden.currentState.requiredItems[0].maxLevel = 5;
		Play.Type("tap garden", "tap garden", "wait 3");
		Assert.True(garden.timerOn);
		Assert.False(GuiRequiredItems.instance.display);
	}

	[Fact]
	public void TimersAndStatesSurviveASaveAndARestart()
	{
		Play.Type("exec AddItem seed 2", "tap garden", "tap garden", "wait 3", "click agree", "wait 1", "exec Save");
		// The timer end is read after the save. A restart reloads from the same prefs file, so the
		// loaded garden must show the same end and still be in plant.
		long end = PlayerEntities.GetEntityByName("garden").state.currentTimer;
		Play.Start();
		Play.Type("wait 2");
		EntityState garden = PlayerEntities.GetEntityByName("garden").state;
		Assert.True(garden.timerOn);
		Assert.Equal(end, garden.currentTimer);
		Assert.Equal("plant", garden.currentState.name);
	}

	[Fact]
	public void EachEntityKeepsItsOwnDropTable()
	{
		// The first state's drop list stays empty, yet using the gift still yields 10 to 20 coins,
		// and the gift ends in its none state.
		Entity gift = PlayerEntities.AddEntity(Game.instance, "gift", false).GetComponent<Entity>();
		Play.Type("tap gift", "tap gift", "wait 4");
		Assert.Empty(gift.state.states[0].dropItems);
		Assert.Equal("none", gift.state.currentState.name);
		Assert.InRange(PlayerItems.GetItem("coin").count, 10, 20);
	}
}
