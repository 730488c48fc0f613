using UnityEngine;
using System.Collections;

// The start-up step: the load screen shows while the managers join their types
public static class Mage
{
	public static IEnumerator Init()
	{
		GuiLoadScreen.Display(true);
		GuiLoadScreen.instance.SetStatus("Loading");
		yield return new WaitForEndOfFrame();

		foreach (ItemType type in Items.instance.types) {
			type.shopType = Shop.GetShopType(type.name);
			type.entityType = Entities.GetEntityType(type.name);
		}
		yield return new WaitForEndOfFrame();

		GuiLoadScreen.Display(false);
	}
}
