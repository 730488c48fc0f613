/*
 * Turns the mouse scroll wheel or a two-finger pinch into a zoom value. IsoCameraFollow and
 * CameraDrag use that value as the distance to pull the camera back along its view. Pinch change
 * is measured between consecutive frames, not from the start of the pinch.
 */
using UnityEngine;

public class IsoCameraZoom : MonoBehaviour {

    public static bool isZoom = false;
    public static IsoCameraZoom instance;
    public float zoom;
    public float minZoom = 20f;
    /// <summary>
    /// Clamp below uses maxZoom as the lower bound and minZoom as the upper, so with the defaults
    /// zoom stays within 5 to 20.
    /// </summary>
    public float maxZoom = 5f;
    public float zoomSpeed = 5;
    [System.NonSerialized]
    public float lerpZoom;
    private Vector3 initialTouch0Position;
    private Vector3 initialTouch1Position;

    void Awake () {
        instance = this;
    }

    void LateUpdate () {

        if ( ! Control.enableControl) {
            return;
        }

        float delta = 0.0f;
        if ( Input.GetAxis( "Mouse ScrollWheel" ) != 0f) {
            delta = Input.GetAxis( "Mouse ScrollWheel" );
        }
        if ( Input.touchCount == 2) {
            // A pinch ends any drag, so the two never move the camera in the same frame.
            CameraDrag.isDrag = false;
            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);
            if ( isZoom == false) {
                initialTouch0Position = touch0.position;
                initialTouch1Position = touch1.position;
                isZoom = true;
            } else {
                    float deltaFactor = GetScaleFactor (touch0.position, touch1.position, initialTouch0Position, initialTouch1Position);
                    delta = deltaFactor;
                    initialTouch0Position = touch0.position;
                    initialTouch1Position = touch1.position;
            }
        } else {
            isZoom = false;
        }
        if ( delta != 0f ) {
            // A positive delta, from wheel up or spreading fingers, lowers zoom and brings the
            // camera nearer. A delta of 0.1 at zoomSpeed 5 subtracts 0.5.
            zoom = Mathf.Clamp( zoom - (delta * zoomSpeed), maxZoom, minZoom );
        }
        if (lerpZoom != zoom) {
            lerpZoom = Mathf.Lerp( zoom, lerpZoom, ( 1f - (Time.deltaTime * 5) ));
        }
    }

    /// <summary>
    /// Returns a tenth of the ratio of current to previous finger distance, signed by whether the
    /// fingers moved apart. It returns 0 when either distance is zero or the distance is unchanged.
    /// Spreading from 100 to 110 pixels gives 1.1/10 = 0.11; closing from 110 to 100 gives about
    /// -0.091.
    /// </summary>
    public static float GetScaleFactor(Vector2 position1, Vector2 position2, Vector2 oldPosition1, Vector2 oldPosition2) {
        float currentDistance = Vector2.Distance ( position1, position2 );
        float previousDistance = Vector2.Distance ( oldPosition1, oldPosition2 );
        if (previousDistance == 0.0f || currentDistance == 0.0f || currentDistance == previousDistance) {
            return (0);
        }
        float scale = currentDistance / previousDistance;
        scale = scale / 10;
        if (currentDistance > previousDistance) {
            return scale;
        } else {
            return -scale;
        }
    }

}
