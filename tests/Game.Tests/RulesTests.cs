/*
 * Calls the item and level rules directly, without the GUI, after a new game with the hero chosen.
 */
using Xunit;

// The rules under the start: items and tool wear, levels
public class RulesTests
{
	public RulesTests()
	{
		Play.NewDevice();
		Play.Start();
		Play.Type("wait 1", "click Boy");
	}

	static ItemPrice Price(string name, int count)
	{
		ItemPrice price = new ItemPrice();
		price.typeName = name;
		price.count = count;
		return price;
	}

	[Fact]
	public void ToolsWearByPercentAndPiecesRunOut()
	{
		PlayerItems.AddItem("axe", 2);
		// Two axes, each charged 60 percent wear twice: 60 + 60 = 120, so one axe is used up at
		// 100 and the other is left with 20.
		PlayerItems.Pay(new ItemPrice[] { Price("axe", 60) });
		PlayerItems.Pay(new ItemPrice[] { Price("axe", 60) });
		PlayerItem axe = PlayerItems.GetItem("axe");
		Assert.Equal(1, axe.count);
		Assert.Equal(20, axe.usage);
	}

	[Fact]
	public void AnUnknownItemIsRefused()
	{
		PlayerItems.AddItem("no_such_item", 1);
		Assert.Null(PlayerItems.GetItem("no_such_item", false));
	}

	[Fact]
	public void LevelsFollowTheExperienceThresholds()
	{
		// 10 experience is the first threshold: 9 is level 1 and 10 is level 2; GetProgress
		// returns 0.5 for 20.
		Assert.Equal(1, PlayerExperience.GetLevel(9));
		Assert.Equal(2, PlayerExperience.GetLevel(10));
		Assert.Equal(0.5f, PlayerExperience.GetProgress(20));
	}
}
