/*
 * Lets the player reposition a selected movable entity. Enable locks normal control and hooks the
 * confirm and cancel buttons. LateUpdate then drags the object over the allowed surfaces while the
 * mouse is held. Confirm or cancel returns to normal control through Disable, and any overlap
 * found by ControlSelector disables the confirm button.
 */
using UnityEngine;

public class ControlMoveTarget : MonoBehaviour {

    public static bool enable = false;
    public static bool move;
    public static bool isDrag;
    public GameObject grid;
    public static GameObject target;
    private static Vector3 oldPosition;
    public static ControlMoveTarget instance;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Returns whether move mode started, which happens only for a selected entity whose
    /// EntityControl is movable.
    /// </summary>
    public static bool Enable() {
        enable = false;
        if (Control.currentTarget) {
            EntityControl control = Control.currentTarget.GetComponent<EntityControl>();
            if (control && control.movable) {
                target = Control.currentTarget;
                Control.enableControl = false;
                ControlSelector.CheckCollisions();
                // Remembered so cancel can put the entity back where it was.
                oldPosition = target.transform.position;
                GuiActions.confirmButtons = true;
                // Handlers are added here and removed in Disable.
                GuiActions.ConfirmButtonHandler += OnConfirmButton;
                GuiActions.CancelButtonHandler += OnCancelButton;
                enable = true;
                ControlSelector.ShowLabels();
                instance.grid.renderer.enabled = true;
            }
        }
        return enable;
    }

    public static void Disable() {
        // Clears the selection before enableControl is restored.
        Control.instance.ChangeCurrentTarget(null);
        target = null;
        enable = false;
        Control.enableControl = true;
        GuiActions.ConfirmButtonHandler -= OnConfirmButton;
        GuiActions.CancelButtonHandler -= OnCancelButton;
        instance.grid.renderer.enabled = false;
    }

    private static void OnConfirmButton() {
        // Announces the new placement before leaving move mode.
        Entities.OnEntitiesUpdateEvent.Invoke();
        Sound.PlaySound( "put" );
        Disable();
    }

    private static void OnCancelButton() {
        target.transform.position = oldPosition;
        Entities.OnEntitiesUpdateEvent.Invoke();
        Disable();
        Sound.PlaySound( "reject" );
    }

    void LateUpdate() {
        if ( ! target ) {
            enable = false;
        }
        if ( ! enable ) {
            return;
        }

        // The press frame itself only resets isDrag; the object starts following on later frames
        // while the button is held.
        if ( Input.GetMouseButtonDown(0) ) {
            isDrag = false;
            return;
        }
 
        LayerMask clickableMask = Control.instance.moveTargetMask;
        // Boarded entities and road entities each raycast against their own surface layers; all
        // others use moveTargetMask.
        if (Control.currentTarget != null) {
            if (Control.currentTarget.GetComponent<EntityControl>().boarded == true) {
                clickableMask = Control.instance.moveTargetBoardedMask;
            } else if (Control.currentTarget.GetComponent<EntityControl>().road == true) {
                clickableMask = Control.instance.moveTargetRoadMask;
            }
        }
        Ray ray = GameCamera.current.ScreenPointToRay( Input.mousePosition );
        RaycastHit hit;
        if ( Physics.Raycast (ray, out hit, 500, clickableMask ) && Input.GetMouseButton(0) && GUIUtility.hotControl == 0) {

            isDrag = true;
            Vector3 point = hit.point;
            // Snaps the position to 0.1 units on x and z, so 3.14 becomes 3.1.
            point.x = Round(point.x, 1);
            point.z = Round(point.z, 1);
            target.transform.position = point; 
            ControlSelector.SetPosition( target.transform.position );
            ControlSelector.CheckCollisions();

        }
 
        if ( Input.GetMouseButtonUp(0) ) {
            isDrag = false;
        }

        // Confirmation is blocked while the entity overlaps another.
        GuiActions.disableConfirmButton = ControlSelector.collided;

    }

    /// <summary>
    /// True only when the ray under the screen point hits the entity being moved.
    /// </summary>
    public static bool IsClickable(Vector3 v3) {
        Ray ray = GameCamera.current.ScreenPointToRay( v3 );
        RaycastHit hit;
        if ( Physics.Raycast (ray, out hit, 100, Control.instance.clickableMask ) ) {
            if (hit.collider.gameObject == target) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Rounds to the given number of decimal places; 2.567 with 1 digit becomes 2.6.
    /// </summary>
    public static float Round (float value, int digits) {
        float mult = Mathf.Pow (10.0f, digits);
        return Mathf.Round (value * mult) / mult;
    }

}
