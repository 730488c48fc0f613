/*
 * Switches the avatar between male and female body, animation and tool attachment. Gender is kept
 * as the player variable "gender", and the player is asked to choose when it is empty.
 */
using UnityEngine;

public class PlayerCharacterCustomize : MonoBehaviour
{
    public Texture2D customizePicture;
    public Transform toolsParent;
    public Animation maleAnimator;
    public GameObject maleBody;
    public Transform maleToolsParent;
    public Animation femaleAnimator;
    public GameObject femaleBody;
    public Transform femaleToolsParent;

    public void Init() {
        // With no stored gender the selection dialog opens, and the male look is applied meanwhile
        // so the character is usable before an answer arrives.
        if (Player.instance.GetVar("gender") == string.Empty) {
            GuiDialogSelection[] answers = new GuiDialogSelection[2];

            answers[0] = new GuiDialogSelection();
            answers[0].id = "male";
            answers[0].text = Language.GetValue("DIALOG_GENDER_MALE");

            answers[1] = new GuiDialogSelection();
            answers[1].id = "female";
            answers[1].text = Language.GetValue("DIALOG_GENDER_FEMALE");

            GuiDialog.SelectDialog("DIALOG_GENDER_TITLE", "DIALOG_GENDER", answers, customizePicture, OnGenderSelect);

            // Male default forbuild mode
            ChangeGender(true);
        }
        else {
            // Any stored value other than "male" gives the female look.
            if (Player.instance.GetVar("gender") == "male") ChangeGender(true);
            else ChangeGender(false);

        }
    }

    public void OnGenderSelect(GuiDialogSelection selection) {
        if (selection.id == "male") ChangeGender(true);
        else ChangeGender(false);

        // The chosen id, "male" or "female", is stored, so Init applies it directly next time.
        Player.instance.SetVar("gender", selection.id);
    }

    public void ChangeGender(bool male = true) {

        // The chosen Animation is handed to the sibling CharacterControl, which then plays on that
        // rig.
        CharacterControl characterControl = GetComponent<CharacterControl>();

        if (male) {
            characterControl.animator = maleAnimator;
            maleBody.renderer.enabled = true;
            femaleBody.renderer.enabled = false;
            // Reparents the shared tool holder under the chosen body's attachment point so tools
            // follow that skeleton.
            toolsParent.parent = maleToolsParent;
        }
        else {
            characterControl.animator = femaleAnimator;
            maleBody.renderer.enabled = false;
            femaleBody.renderer.enabled = true;
            toolsParent.parent = femaleToolsParent;
        }

        // Resets the local offset and rotation so tools sit exactly on the new attachment point
        // instead of keeping the old one.
        toolsParent.localPosition = Vector3.zero;
        toolsParent.localRotation = Quaternion.identity;
    }

}
