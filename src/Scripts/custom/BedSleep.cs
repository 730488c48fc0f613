/*
 * Lets a bed in its "sleep" state fade the screen for a second with the bed icon, then clear the
 * selection and restore control.
 */
using UnityEngine;
using System.Collections;

public class BedSleep : MonoBehaviour
{
	public void OnClick() {
        EntityState entityState = GetComponent<EntityState>();
        if (entityState.currentState.name == "sleep") StartCoroutine(Sleep());
    }

    private IEnumerator Sleep()
    {
		Control.Disable();
		
		Texture2D bedIcon = Items.GetItemType("bed").icon;
        Gui.display = false;
        GuiChangeScreen.Show(bedIcon);
        yield return new WaitForSeconds(1);
        GuiChangeScreen.Hide();
        Gui.display = true;
		
		// The current target is cleared before control returns.
		Control.instance.ChangeCurrentTarget(null);
        Control.Enable();
    }
}
