/*
 * Handles a click or tap on the world. It selects a clickable entity, uses an already selected
 * one, or sends the player character toward a ground point. Update acts only when control is
 * enabled, the character has been found, no GUI or drag is active, and a short click has just been
 * released. Static state shared with other scripts holds the selection and the enable flags.
 */
using UnityEngine;

public class Control : MonoBehaviour {

    public LayerMask clickableMask;
    public LayerMask groundMask;
    public LayerMask moveMask;
    public LayerMask moveTargetMask;
    public LayerMask moveTargetBoardedMask;
    public LayerMask moveTargetRoadMask;    

    /// <summary>
    /// Filled from PlayerCharacter on the first update that finds a character.
    /// </summary>
    public static GameObject character;
    public static CharacterControl characterControl;
    public static bool enableControl;
    public static bool enableCharacterMove;

    public static GameObject currentTarget;
    public static Entity currentTargetEntity;
    public static bool enableTargetChange = true;
    public static Control instance;
    private float clickDelay;
    private Vector3 lastClickPos;

    void Awake() {
        instance = this;
    }

    public static void Enable(bool isEnabled) {
        enableControl = isEnabled;
    }

    /// <summary>
    /// Enables both clicking and character movement; Enable(bool) sets only clicking.
    /// </summary>
    public static void Enable() {
        enableControl = true;
        enableCharacterMove = true;
    }

    public static void Disable() {
        enableControl = false;
        enableCharacterMove = false;
        ControlSelector.Hide();
    }

    void Update() {
        if ( ! enableControl) {
            return;
        }
        if (character == null) {
            character = PlayerCharacter.instance.character;
            if (character) {
                characterControl = character.GetComponent<CharacterControl>();
            } else {
                return;
            }
        }
        if (Gui.isActive || GUIUtility.hotControl != 0) {
            return;
        }
        // Multi-touch belongs to pinch zoom, and drags belong to CameraDrag.
        if (Input.touchCount > 1 || CameraDrag.isDrag == true) {
            return;
        }
        if (DragTimeout() == true)  {
            return;
        }

        // Moving is tried only when the click did not land on an entity.
        if( ! GetCurrentTarget()) {
            GetCharacterTargetPoint();
        }
    }

    private bool GetCurrentTarget() { 
        if (enableTargetChange == false) {
            return false;
        }
        Ray ray = GameCamera.current.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if ( Physics.Raycast (ray, out hit, 200, clickableMask ))  {
            GameObject newTarget = hit.collider.gameObject;
            if (newTarget.GetComponent<Entity>() != null) {
                // Clicking an entity in its disable state clears the selection instead.
                if (newTarget.GetComponent<EntityState>() != null && newTarget.GetComponent<EntityState>().currentState.name == "disable") {
                    ChangeCurrentTarget(null);
                    return false;
                }
                // A second click on the selected entity walks the player to it for use; a first
                // click only selects it.
                if (currentTarget == newTarget) {
                    ControlUseTarget.Enable();
                    IsoCameraFollow.Follow();
                } else {
                    ChangeCurrentTarget(newTarget);
                }
                GuiActions.Display(true, false);
                return true;
            }
            // A clickable hit without an Entity clears the selection but still lets the ground
            // move below run.
            ChangeCurrentTarget(null);
        }
        return false;
    }

    public void ChangeCurrentTarget(GameObject newTarget) {
        if ( ! enableTargetChange) {
            return; 
        }
        currentTarget = newTarget;
        if ( currentTarget ) {
            currentTargetEntity = currentTarget.GetComponent<Entity>();
            ControlSelector.SelectEntity(currentTarget);
        } else {
            ControlSelector.Hide();
        }
    }

    private void GetCharacterTargetPoint() {
        if ( ! enableCharacterMove) {
            return;
        }	
        // While target changes are allowed and something is selected, a ground click does nothing.
        // With target change locked, moving still works.
        if ((enableTargetChange == true) && currentTarget ) {
            return;
        }
        Ray ray = GameCamera.current.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if ( Physics.Raycast (ray, out hit, 200, moveMask ))  {
            characterControl.SetTargetPoint( hit.point );
        }
        IsoCameraFollow.Follow();
    }

    /// <summary>
    /// Returns false only on the frame the button is released after a press shorter than 0.5 s that
    /// moved under 30 pixels. Holding the button, or a longer or wider press, returns true, so
    /// Update acts once per quick click. A 0.3 s press released 10 pixels away counts.
    /// </summary>
    private bool DragTimeout() {
        if (Input.GetMouseButton(0)) {
            if (clickDelay == 0) {
                lastClickPos = Input.mousePosition;
            }
            clickDelay += Time.deltaTime;
            return true;
        } else {
            if (clickDelay > 0) {
                if (clickDelay < 0.5f && Vector2.Distance(lastClickPos, Input.mousePosition) < 30) {
                    clickDelay = 0;
                    return false;
                }
                clickDelay = 0;
            }                
            return true; 
        }         
    }

}
