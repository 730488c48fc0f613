/*
 * Draws the selection marker under the selected entity and the text labels above it. It follows
 * the entity when it moves and rebuilds the labels when its state or timer changes. Static members
 * hold the selection, so other control scripts can select, reposition, check overlaps and hide
 * without a reference. SelectEntity fills the selection, Update keeps it current, and Hide clears
 * it.
 */
using UnityEngine;
using System;

public class ControlSelector : MonoBehaviour {

    public GameObject mark;
    public Material markDefaultMaterial;
    public Material markWrongMaterial;
    public TextMesh labelName;
    public TextMesh labelHint;
    public TextMesh labelTime;
    public GameObject labelIcon;
    public static GameObject currentTarget = null;
    public static Entity currentEntity = null;
    public static Vector3 currentEntityDefaultPosition;
    /// <summary>
    /// A quarter of the entity's selectorScale, used as its part of the overlap distance.
    /// </summary>
    public static float currentEntityRadius;
    public static ControlSelector instance;
    /// <summary>
    /// Last seen state and timer flag, compared each frame to spot changes.
    /// </summary>
    public EntityStateType currentEntityState;
    public bool currentEntityTimer;
    public static bool collided;
    private Vector3 lastTargetPosition;

    void Awake() { 
        instance = this;
    }

    void Update() {
        if ( ! currentEntity ) {
            Hide();
            return;
        }
        if ( currentEntity.state ) {
            // A state or timer change re-runs SelectEntity so the hint fits the new state; if the
            // new state is disable, the selection is hidden.
            if ( currentEntity.state.currentState != currentEntityState || currentEntity.state.timerOn != currentEntityTimer) {
                SelectEntity( currentEntity.gameObject );
                if ( currentEntity.state && currentEntity.state.currentState.name == "disable" ) {
                    Hide();
                    return;
                }
            }
            currentEntityState = currentEntity.state.currentState;
            currentEntityTimer = currentEntity.state.timerOn;
            // The countdown text is refreshed every frame while the timer runs.
            if ( currentEntity.state.timerOn ) {
                labelTime.text = Clocks.ConvertTime( currentEntity.state.currentTimer );
            }
        }

        // The marker is moved only when the entity has moved since it was last seen.
        if (lastTargetPosition != currentEntity.transform.position) {
            SetPosition( currentTarget.transform.position );
            lastTargetPosition = currentEntity.transform.position;
        }
    }

    /// <summary>
    /// Sets collided when any other loaded entity is closer to the selection than their two radii
    /// added together; road entities are skipped. For scales 4 and 2 the limit is 1 + 0.5 = 1.5
    /// units. The marker gets the wrong material on a collision and the default material otherwise.
    /// </summary>
    public static void CheckCollisions() {
        collided = false;
        if (currentTarget) {
            for (int i = 0; i < Entities.loadedEntities.Count; i++) {
                GameObject entity  = Entities.loadedEntities[ i ] as GameObject;                
                float currentTargetRadius = currentEntityRadius;
                EntityControl entityControl = entity.GetComponent<EntityControl>();
                if (entityControl != null) {
                    // The other entity's radius is also a quarter of its selectorScale.
                    currentTargetRadius += (entityControl.selectorScale / 4);
                    if (entityControl.road == true) {
                        continue;
                    }
                }
                if ( entity != currentTarget) {
                    float distance = Vector3.Distance( entity.transform.position, currentTarget.transform.position );
                    if (distance < currentTargetRadius) {
                        collided = true;
                    }
                }
            }
        }
        if (collided == true) {
            instance.mark.renderer.material = instance.markWrongMaterial;
        } else {
            instance.mark.renderer.material = instance.markDefaultMaterial;
        }
    }

    public static void SelectEntity(GameObject entity) {
        if ( ! entity ) {
            Hide();
            return;
        }
        currentTarget = entity;
        currentEntity = entity.GetComponent<Entity>();
        // The marker is scaled evenly by selectorScale, and the overlap radius is a quarter of it,
        // so scale 4 gives radius 1.
        float mark = currentEntity.control.selectorScale;
        instance.mark.transform.localScale = new Vector3 ( mark, mark, mark );
        currentEntityRadius = mark / 4;
        SetPosition( currentTarget.transform.position );
        currentEntityDefaultPosition = currentEntity.transform.position;
        // Labels sit above the entity's height: the name 0.5 above, the hint and time both 0.3
        // above. They share a spot because ShowLabels never turns both on.
        instance.labelName.transform.localPosition = new Vector3 ( 0, currentEntity.control.height + 0.5f, 0 );
        instance.labelHint.transform.localPosition = new Vector3 ( 0, currentEntity.control.height + 0.3f, 0 );
        instance.labelTime.transform.localPosition = new Vector3 ( 0, currentEntity.control.height + 0.3f, 0 );
        ShowLabels();
        instance.mark.renderer.enabled = true;
        instance.lastTargetPosition = currentEntity.transform.position;
    }

    public static void SetPosition(Vector3 point) {
        // The marker sits just above the ground at y 0.01, shifted by selectorShift on both x and
        // z.
        instance.transform.position = new Vector3 ( point.x + currentEntity.control.selectorShift, 0.01f, point.z + currentEntity.control.selectorShift );
    }

    /// <summary>
    /// Labels are cleared first, so only the ones chosen here end up visible.
    /// </summary>
    public static void ShowLabels() {
        HideLabels();
        instance.labelName.text = Language.GetValue( currentEntity.type.name );
        instance.labelName.renderer.enabled = true;
        // In move mode the hint shows the move instruction.
        if (ControlMoveTarget.enable == true) {
            instance.labelHint.text = Language.GetValue( "MOVE_TARGET" );
            instance.labelHint.renderer.enabled = true;
        } else {
            if( currentEntity.state && currentEntity.state.currentState.name != "none" ) {
                // While a timer runs, the time label is shown instead of the hint; the hint text
                // is still set.
                if ( currentEntity.state.timerOn ) {
                    instance.labelHint.text = Language.GetValue( "SELECTOR_ACTION" ) + " " + Language.GetValue("SPEED_UP").ToLower();
                    instance.labelTime.renderer.enabled = true;
                } else {
                    // A translation keyed by entity name and state name, joined by an underscore,
                    // takes priority over the generic action text.
                    if (Language.ValueExists(currentEntity.name+"_"+currentEntity.state.currentState.name) == true) {
                        instance.labelHint.text = Language.GetValue( currentEntity.name+"_"+currentEntity.state.currentState.name );
                    } else {
                        instance.labelHint.text = Language.GetValue( "SELECTOR_ACTION" ) + " " + Language.GetValue( currentEntity.state.currentState.name ).ToLower();
                    }
                    instance.labelHint.renderer.enabled = true;
                }
            }
        }
    }

    public static void HideLabels() {
        instance.labelName.text = string.Empty;
        instance.labelName.renderer.enabled = false;
        
        instance.labelHint.text = string.Empty;
        instance.labelHint.renderer.enabled = false;

        instance.labelTime.text = string.Empty;
        instance.labelTime.renderer.enabled = false;

        // The icon is optional.
        if ( instance.labelIcon != null ) {
            instance.labelIcon.renderer.material.mainTexture = null;
            instance.labelIcon.renderer.enabled = false;
        }
    }

    public static void Hide() {
        HideLabels();
        currentTarget = null;
        currentEntity = null;
        collided = false;
        instance.mark.renderer.material = instance.markDefaultMaterial;
        instance.mark.renderer.enabled = false;
    }

}
