using Xunit;

// The rules under the start: items and tool wear, levels, language, the console
public class RulesTests
{
	public RulesTests()
	{
		Play.NewDevice();
		Play.Start();
		Play.Type("wait 1", "click Boy");
	}

	static ItemPrice Price(string name, int count, int minLevel = 0, int maxLevel = 0)
	{
		ItemPrice price = new ItemPrice();
		price.typeName = name;
		price.count = count;
		price.minLevel = minLevel;
		price.maxLevel = maxLevel;
		return price;
	}

	[Fact]
	public void ToolsWearByPercentAndPiecesRunOut()
	{
		PlayerItems.AddItem("axe", 2);
		PlayerItems.Pay(new ItemPrice[] { Price("axe", 60) });
		PlayerItems.Pay(new ItemPrice[] { Price("axe", 60) });
		PlayerItem axe = PlayerItems.GetItem("axe");
		Assert.Equal(1, axe.count);
		Assert.Equal(20, axe.usage);
		Assert.True(Price("axe", 60).IsEnough());
		PlayerItems.Pay(new ItemPrice[] { Price("axe", 60) });
		Assert.False(Price("axe", 60).IsEnough());
	}

	[Fact]
	public void PiecesAreCountedAndPricesKeepToTheirLevels()
	{
		PlayerItems.AddItem("coin", 5);
		Assert.True(Price("coin", 5).IsEnough());
		Assert.False(Price("coin", 6).IsEnough());
		PlayerItems.Pay(new ItemPrice[] { Price("coin", 3), Price("coin", 1, 2, 5) });
		Assert.Equal(2, PlayerItems.GetItem("coin").count);
		PlayerItems.RemoveItem("coin", 2);
		Assert.Null(PlayerItems.GetItem("coin", false));
		Assert.Equal(0, PlayerItems.GetItem("coin").count);
		PlayerItems.AddItem("no_such_item", 1);
		Assert.Null(PlayerItems.GetItem("no_such_item", false));
	}

	[Fact]
	public void LevelsFollowTheExperienceThresholds()
	{
		Assert.Equal(1, PlayerExperience.GetLevel(9));
		Assert.Equal(2, PlayerExperience.GetLevel(10));
		Assert.Equal(0.5f, PlayerExperience.GetProgress(20));
		Play.Type("exec AddItem experience 35", "wait 1");
		Assert.Equal(3, Player.GetLevel());
	}

	[Fact]
	public void LanguagePassesUnknownKeysThrough()
	{
		Assert.Equal("Shop", Language.GetValue("SHOP"));
		Assert.Equal("NO_SUCH_KEY", Language.GetValue("NO_SUCH_KEY"));
		Assert.Equal("Day 3", Language.GetValue("REWARDS_DAY", "3"));
		Assert.False(Language.ValueExists("NO_SUCH_KEY"));
	}

	[Fact]
	public void ConsoleSplitsArgumentsAtCommasOrSpaces()
	{
		Console.Exec("AddItem coin,3");
		Console.Exec("AddItem coin 4");
		Assert.Equal(7, PlayerItems.GetItem("coin").count);
		Assert.Contains("has no receiver", Play.Type("exec NoSuchCommand"));
	}
}
