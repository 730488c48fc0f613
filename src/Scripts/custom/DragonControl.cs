using UnityEngine;

/// <summary>
/// Handles clicks on the dragon. It opens the map while flying, advances its state otherwise, or
/// opens crafting when upgrade is set; a crafted recipe becomes a costume.
/// </summary>
public class DragonControl : MonoBehaviour
{
    public static bool upgrade = false;

    public void OnClick()
    {
        Entity entity = GetComponent<Entity>();
        EntityState entityState = GetComponent<EntityState>();

        if (!upgrade) {

            if (entityState.currentState.name == "fly") {
                GuiMap.Display();
    		}
			else {
	            entityState.UpdateState(true, false);
			}
        }
        else {
            // Upgrade
            if (entity.type.recipes.Length > 0) {
                GuiCraft.Display(entity);
            }
        }

        // upgrade holds for a single click and is cleared after every click.
        upgrade = false;
    }

    public void OnCraft(ItemRecipeType recipeType) {
        DragonCustomize customize = GetComponent<DragonCustomize>();
        // The recipe's item type name must equal a costume name, or Customize does nothing.
        customize.Customize(recipeType.item.typeName);

		// Reset current target
		Control.instance.ChangeCurrentTarget(null);
    }
}
