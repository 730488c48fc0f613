/*
 * Drives the shop, the inventory, crafting, in-app payments and the bottom panel from a new game
 * at home. A bought entity is placed first and paid for only when its place is agreed. The
 * payments store reports unpaid unless GoogleIAB.paidForTests is set, and the crystal test sets
 * and clears it around a single purchase. Results are read from the look output and the static
 * item, entity and shop objects.
 */
using UnityEngine;
using Xunit;

// Shop, inventory, crafting, payments, bottom panel
public class ShopTests
{
	public ShopTests()
	{
		Play.NewGameAtHome();
	}

	[Fact]
	public void ShopShowsLimitsSwitchesCategoriesAndBuys()
	{
		// The window is 800 wide. Entity entries show their limits: a maximum per player, a level,
		// a needed quest, and a 40-coin price that 10 coins cannot pay.
		string screen = Play.Type("exec AddItem coin 10", "click shop", "wait 1", "look");
		Assert.Equal(800, GuiShop.instance.wndRect.width);
		Assert.Contains("label \"Max 1\"", screen);
		Assert.Contains("label \"Level 2\"", screen);
		Assert.Contains("label \"Quest needed\"", screen);
		Assert.Contains("button \"40 [coin]\" (disabled)", screen);
		// The items category lists seeds, not entities; one coin buys five seeds, leaving 10 − 1 =
		// 9 coins.
		screen = Play.Type("click category_items", "look");
		Assert.Contains("label \"Seeds\"", screen);
		Assert.DoesNotContain("label \"Garden\"", screen);
		Play.Type("click 1 [coin]");
		Assert.Equal(5, PlayerItems.GetItem("seed").count);
		Assert.Equal(9, PlayerItems.GetItem("coin").count);
	}

	[Fact]
	public void ABoughtEntityIsPaidOnConfirmAndFreeOnCancel()
	{
		// Cancelling the first placement leaves the anvil still on sale for 30.
		Play.Type("exec AddItem coin 100", "click shop", "wait 1", "click 30 [coin]", "click cancel", "click shop", "wait 1");
		Assert.Matches("label \"\\[anvil\\]\"\n  \\d+: button \"30 \\[coin\\]\"", Play.Type("look"));
		Play.Type("click 30 [coin]");
		Entity anvil = PlayerEntities.GetEntityByName("anvil");
		// The bought anvil appears where the character stands, frozen, with move mode on until a
		// place is agreed.
		Assert.Equal(PlayerCharacter.instance.character.transform.position, anvil.transform.position);
		Assert.True(anvil.state.frozen && ControlMoveTarget.enable);
		Play.Type("drag anvil -2 -5", "click agree");
		Assert.False(anvil.state.frozen);
		// Agreeing pays 100 − 30 = 70 coins and adds no anvil item.
		Assert.Equal(70, PlayerItems.GetItem("coin").count);
		Assert.Null(PlayerItems.GetItem("anvil", false));
		// The garden at 40 is cancelled: still one garden and no coins taken.
		Play.Type("click shop", "wait 1", "click 40 [coin]", "click cancel");
		Assert.Single(System.Array.FindAll(PlayerEntities.GetPlayerEntities(), e => e.name == "garden"));
		Assert.Equal(70, PlayerItems.GetItem("coin").count);
		// After a scene change and reopening the shop, the placed anvil is counted, so its entry
		// shows Max 1.
		Play.Type("click island", "wait 1", "click agree", "wait 3", "click shop", "wait 1");
		Assert.Equal(1, Shop.GetShopType("anvil").currentCount);
		Assert.Matches("label \"\\[anvil\\]\"\n  \\d+: label \"Max 1\"", Play.Type("look"));
	}

	[Fact]
	public void CrystalPacksShowPricesAndTheLocalStoreLeavesThemUnpaid()
	{
		string screen = Play.Type("click shop", "wait 1", "click category_payments", "look");
		Assert.Contains("label \"10 crystals\"", screen);
		Assert.Contains("button \"1.00 USD\"", screen);
		// Without payment no crystals are added and the store stops waiting.
		screen = Play.Type("click 1.00 USD", "wait 1", "look");
		Assert.Contains("Payments - unpaid", screen);
		Assert.False(Payments.wait);
		Assert.Equal(0, PlayerItems.GetItem("crystal").count);
		// With the static flag set, the next purchase adds the 10 crystals and closes the shop.
		GoogleIAB.paidForTests = true;
		Play.Type("click 1.00 USD", "wait 2");
		GoogleIAB.paidForTests = false;
		Assert.Equal(10, PlayerItems.GetItem("crystal").count);
		Assert.False(GuiShop.instance.display);
	}

	[Fact]
	public void InventoryListsSortsUnpacksAndPacksAll()
	{
		// The packed bed goes to the inventory and is listed with the seeds and the axe.
		Play.Type("exec AddItem seed 3", "exec AddItem axe 1", "tap bed", "click pack", "click inventory", "wait 1");
		string screen = Play.Type("look");
		Assert.Contains("label \"Seeds\"", screen);
		Assert.Contains("label \"1\"", screen);
		Assert.Contains("label \"Bed\"", screen);
		Play.Type("click Sort");
		Assert.Equal("axe", PlayerItems.instance.playerItems[0].type.name);
		// Unpack then cancel keeps the bed packed; unpacking and agreeing a place brings it back.
		Play.Type("click Unpack", "click cancel");
		Assert.Equal(1, PlayerItems.GetItem("bed").count);
		Assert.Null(PlayerEntities.GetEntityByName("bed"));
		Play.Type("click inventory", "wait 1", "click Unpack", "drag bed -3 -6", "click agree");
		Assert.Equal(0, PlayerItems.GetItem("bed").count);
		Assert.NotNull(PlayerEntities.GetEntityByName("bed"));
		// Pack all packs the bed and the garden but leaves the tree.
		Play.Type("click inventory", "wait 1", "click Pack all", "wait 1", "click agree");
		Assert.Null(PlayerEntities.GetEntityByName("bed"));
		Assert.Null(PlayerEntities.GetEntityByName("garden"));
		Assert.NotNull(PlayerEntities.GetEntityByName("tree"));
		Assert.Equal(1, PlayerItems.GetItem("garden").count);
	}

	[Fact]
	public void BottomPanelSlotsFollowTheItemsAndOpenThePaymentsShop()
	{
		// Bottom panel slots show the counts held; clicking the coin slot opens the shop on
		// payments.
		string screen = Play.Type("exec AddItem coin 9", "exec AddItem clock 2", "look");
		Assert.Contains("button \"9 [coin]\"", screen);
		Assert.Contains("button \"2 [clock]\"", screen);
		Play.Type("click 9 [coin]", "wait 1");
		Assert.True(GuiShop.instance.display);
		Assert.Equal("PAYMENTS", GuiShop.instance.currentCategory);
	}

	[Fact]
	public void CraftingTakesTheCraftPriceAndDropsTheProduct()
	{
		string screen = Play.Type("exec AddItem wood 1", "exec AddEntity anvil", "tap anvil", "tap anvil", "wait 3", "look");
		// Wood held is 1 of 2, shown in red, so Create is disabled. A second wood and 5 coins then
		// make the hammer and use up both wood.
		Assert.Contains("label \"<color=#B00000>1</color> / 2\"", screen);
		Assert.Contains("label \"Quest needed: A broken boat\" (disabled)", screen);
		Assert.Contains("button \"Create\" (disabled)", screen);
		Play.Type("click Close", "exec AddItem wood 1", "exec AddItem coin 5", "tap anvil", "wait 3", "click Create", "wait 3");
		Assert.Equal(1, PlayerItems.GetItem("hammer").count);
		Assert.Equal(0, PlayerItems.GetItem("wood").count);
	}

	[Fact]
	public void HelperArrowPointsAtTheShopUntilItOpens()
	{
		Assert.Contains("texture \"[arrow]\"", Play.Type("look"));
		Rect shop = System.Array.Find(GuiBottomPanel.instance.buttons, b => b.name == "shop").rect;
		// 115 + 32 = 147 must lie within the shop button's span along x; the arrow goes once the
		// shop has been opened.
		Assert.InRange(115 + 32, shop.x, shop.x + shop.width);
		Play.Type("click shop", "wait 1", "click Close", "wait 1");
		Assert.DoesNotContain("texture \"[arrow]\"", Play.Type("look"));
	}
}
