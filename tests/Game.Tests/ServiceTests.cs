/*
 * Tests the services around play: daily rewards and the gift entity, promo codes, social login and
 * sharing, the rate prompt, ads, analytics events, push setup and small scene components.
 * HomeAtLevelThree is the usual start. It uses a new device, adds 30 experience to reach level 3
 * and loads main, where the rewards window opens, and it returns that screen. Most tests first
 * take the day's reward (prize, Take, OK) to close that window before using other buttons. Reward
 * times are moved by setting lastRewardsTime back against Clocks.time instead of waiting.
 */
using UnityEngine;
using Xunit;

// Daily rewards, promo codes, Facebook, like, ads, analytics, push and the small scene components
public class ServiceTests
{
	// Level 3, then home: the first quest is read and the rewards window is up
	static string HomeAtLevelThree()
	{
		Play.NewDevice();
		Play.Start();
		// Modal closes the level-up window; reloading main then opens the rewards window.
		return Play.Type("wait 1", "click Boy", "exec AddItem experience 30", "wait 3", "click Modal", "exec ChangeScene main", "wait 3", "look");
	}

	[Fact]
	public void DailyRewardsStartOverAfterTwoDaysWithAGift()
	{
		string screen = HomeAtLevelThree();
		Assert.Contains("label \"Pick a prize\"", screen);
		// Day one is worth 10 coins, and Take stays disabled until a prize is picked.
		Assert.Contains("label \"10\nToday\"", screen);
		Assert.Contains("button \"Take [agree]\" (disabled)", screen);
		Assert.NotNull(PlayerEntities.GetEntityByName("gift"));
		int coins = PlayerItems.GetItem("coin").count;
		Play.Type("click prize", "click Take", "wait 2", "click OK", "wait 1");
		ItemPrice prize = GameRewards.instance.currentPrize;
		// Expected coins: those held before, plus the day's 10, plus the picked prize when that
		// prize is coins.
		Assert.Equal(coins + 10 + (prize.typeName == "coin" ? prize.count : 0), PlayerItems.GetItem("coin").count);
		Assert.False(GuiRewards.instance.display);
		// The gift offers no pack button; using it turns it to none.
		Assert.DoesNotContain("[pack]", Play.Type("tap gift", "look"));
		Play.Type("tap gift", "wait 4");
		Assert.Equal("none", PlayerEntities.GetEntityByName("gift").state.currentState.name);
		// 49 hours since the last reward passes 48, so the series starts over and the gift opens
		// again, still a single gift.
		Player.instance.lastRewardsTime = Clocks.time - 49 * 3600;
		Play.Type("exec ChangeScene main", "wait 3");
		Assert.Equal("open", PlayerEntities.GetEntityByName("gift").state.currentState.name);
		Assert.Single(System.Array.FindAll(PlayerEntities.GetPlayerEntities(), e => e.name == "gift"));
	}

	[Fact]
	public void TheNextDaysRewardComesBetweenTwelveAndFortyEightHours()
	{
		HomeAtLevelThree();
		Play.Type("click prize", "click Take", "wait 2", "click OK", "wait 1");
		// 11 hours is too soon for another reward; 13 hours gives day 2, worth 20.
		Player.instance.lastRewardsTime = Clocks.time - 11 * 3600;
		Play.Type("exec ChangeScene main", "wait 3");
		Assert.False(GuiRewards.instance.display);
		Player.instance.lastRewardsTime = Clocks.time - 13 * 3600;
		string screen = Play.Type("exec ChangeScene main", "wait 3", "look");
		Assert.Contains("label \"20\nToday\"", screen);
		Assert.Equal(2, Player.instance.lastRewardsDay);
	}

	[Fact]
	public void NoRewardsBelowLevelThree()
	{
		// A new game at home is below level 3, so it has no rewards window and no gift.
		Play.NewGameAtHome();
		Assert.False(GuiRewards.instance.display);
		Assert.Null(PlayerEntities.GetEntityByName("gift"));
	}

	[Fact]
	public void APromoCodeGivesItsRewardOncePerDevice()
	{
		HomeAtLevelThree();
		// An unknown code keeps agree disabled; the typed 'island' shows its 100-coin reward.
		string screen = Play.Type("click promo", "type nope", "look");
		Assert.Contains("button \"[agree]\" (disabled)", screen);
		screen = Play.Type("click cancel", "click promo", "type island", "look");
		Assert.Contains("label \"100 [coin]\"", screen);
		int coins = PlayerItems.GetItem("coin").count;
		Play.Type("click agree", "click prize", "click Take", "wait 2", "click OK", "wait 1");
		// At least 100 from the code and 10 from day one; the picked prize may add more.
		Assert.True(PlayerItems.GetItem("coin").count >= coins + 110);
		// The used code is stored upper case in the prefs file, so CheckCode now refuses ISLAND.
		// An unused code with lower case and spaces around it passes.
		Assert.Contains("PROMO_ISLAND", System.IO.File.ReadAllText(Play.prefs));
		Assert.False(GamePromo.CheckCode("ISLAND"));
		Assert.True(GamePromo.CheckCode(" dragon "));
	}

	[Fact]
	public void FacebookLogsInInvitesSharesAndLogsOut()
	{
		HomeAtLevelThree();
		// After login the account name is shown; after a save, a restart logs in again by itself.
		Play.Type("click prize", "click Take", "wait 2", "click OK", "wait 1", "click facebook", "wait 1", "click Log in", "wait 1");
		Assert.Contains("label \"player@localhost\"", Play.Type("look"));
		Play.Type("exec Save");
		Assert.Contains("Facebook - autologined", Play.Start() + Play.Type("wait 3"));
		string output = Play.Type("click facebook", "wait 1", "click Invite", "wait 1", "click Share", "wait 2");
		Assert.Contains("Facebook stand-in: apprequests dialog Come and build an island with me!", output);
		Assert.Contains("Facebook - screenshot posted", output);
		// Our page opens the page link, and Log out ends the session; asking for publish rights
		// afterwards shows the session-closed label.
		output = Play.Type("click facebook", "wait 1", "click Our page", "click Log out", "wait 1");
		Assert.Contains("OpenURL fb://page/000000000000000", output);
		Assert.False(FB.logined);
		FB.LoginPublish();
		Assert.Contains("label \"The session is closed\"", Play.Type("wait 1", "look"));
	}

	[Fact]
	public void LikeAsksOnceAndOpensTheStore()
	{
		HomeAtLevelThree();
		// A further 30 experience and its level-up window come before the like button is clicked;
		// agreeing opens the store page and removes the button.
		Play.Type("click prize", "click Take", "wait 2", "click OK", "wait 1", "exec AddItem experience 30", "wait 3", "click Modal", "wait 1");
		string output = Play.Type("click like", "wait 1", "click agree", "wait 1");
		Assert.Contains("OpenURL market://details?id=com.island.game", output);
		Assert.DoesNotContain("[like]", Play.Type("look"));
	}

	[Fact]
	public void AdsAnalyticsAndPushRunAtStart()
	{
		string output = HomeAtLevelThree();
		string screen = Play.Type("click prize", "click Take", "wait 2", "click OK", "wait 1", "look");
		Assert.Contains("button \"[chartboost]\"", screen);
		Assert.Contains("showing the interstitial ad", Play.Type("click chartboost", "wait 1"));
		Assert.DoesNotContain("[chartboost]", Play.Type("look"));
		// The output returned at start holds the level-up and scene-load analytics events. The ad
		// button shows once the rewards window is closed and is gone after one interstitial.
		Assert.Contains("Flurry event: levelUp playerLevel=2 coins=0 diamonds=1", output);
		Assert.Contains("Flurry event: sceneLoad sceneName=main playerLevel=3", output);
		// Taking the day's reward logs the 10-coin item event, and push setup leaves an id in the
		// prefs.
		Assert.Contains("Flurry event: itemAdd itemName=coin count=10 ", screen);
		Assert.Contains("NOTIFICATIONS_ID", System.IO.File.ReadAllText(Play.prefs));
	}

	[Fact]
	public void SmallComponentsDoTheirPart()
	{
		Play.NewGameAtHome();
		Assert.Contains("text \"50.00\"", Play.Type("look"));
		// The cat plays its idle animation at half speed and faces 135 degrees; the bubbles sit
		// above the ground.
		GameObject cat = GameObject.Find("cat");
		Assert.True(cat.GetComponent<Animation>().isPlaying);
		Assert.Equal(0.5f, cat.GetComponent<Animation>()["cat_idle"].speed);
		Assert.Equal(135, Mathf.Round(cat.transform.eulerAngles.y));
		Assert.True(GameObject.Find("bubbles").transform.position.y > 0);
		Play.Type("exec AddItem seed 2", "exec AddItem clock 3");
		Play.Use("garden");
		Play.Type("click agree", "wait 1", "click speed_up", "wait 1", "click agree", "wait 1");
		// After the speed-up the harvested garden is drawn at scale 1.2.
		Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), PlayerEntities.GetEntityByName("garden").transform.localScale);
		Play.Type("exec AddItem axe 1");
		Play.Use("tree");
		// Three seconds after a chop no Axe object remains; half a second into the next chop one
		// is shown.
		Assert.DoesNotContain("  Axe ", Play.Type("look"));
		Play.Type("exec AddItem axe 1", "tap tree");
		Assert.Contains("  Axe ", Play.Type("wait 0.5", "look"));
		Play.Type("wait 10");
		// The bubbles are gone after ten more seconds.
		Assert.Null(GameObject.Find("bubbles"));
	}
}
