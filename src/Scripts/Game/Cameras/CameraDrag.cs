/*
 * Pans the camera by dragging one finger or the left mouse button. The drag moves a separate
 * helper transform, and while the follow camera is paused the camera is placed at that helper,
 * pulled back by the current zoom. The static isDrag flag is read by other scripts and is cleared
 * on any frame with no drag input. Each frame the screen movement since the last frame is
 * converted to viewport units, scaled, and added to the helper.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour {

    /// <summary>
    /// Shared flag. It is true from the first frame of a drag until the button or the single touch
    /// ends.
    /// </summary>
    public static bool isDrag = false;
    public float dragSpeed = 5;
    public bool clamp;
    public GameObject borders;
    private Vector3 dragOrigin;
    private Vector3 dragVector;
    private Vector3 touch;
    private Vector3 move;
    private bool useTouch;
    public Transform helper;

    public void Awake() {
        helper = new GameObject ("CameraDragHelper").transform;
        // Touch input is used only on these mobile player platforms; elsewhere the left mouse
        // button drives dragging.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player) {
            useTouch = true;
        }
    }

    void LateUpdate() {
        if (GUIUtility.hotControl != 0) {
            return;
        }
        // While the follow camera is paused, this script owns the camera position. Otherwise it
        // copies the follow position into the helper, so a new drag starts from where the camera
        // already is.
        if (IsoCameraFollow.pause) {
            IsoCameraFollow.lerpPosition = helper.position;
            transform.position = helper.position; 
            transform.Translate (0, 0, -IsoCameraZoom.instance.zoom);
        } else {
            helper.position = IsoCameraFollow.lerpPosition;
            helper.eulerAngles = transform.eulerAngles;
        }
        if (ControlMoveTarget.isDrag) {
            return;
        }
        if (useTouch) {
            // Any touch count other than one is left alone, which leaves two fingers to pinch
            // zoom.
            if (Input.touchCount != 1 || (Input.touchCount == 1 && ! IsTouching (Input.GetTouch (0)))) {
                isDrag = false;
                return;
            }
        } else {
            if (!Input.GetMouseButton (0)) {
                isDrag = false;
                return;
            }
        }
        if (isDrag == false) {
            if (useTouch) {
                dragOrigin = new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 0);
            } else {
                dragOrigin = Input.mousePosition;
            }
            isDrag = true;
        }
        if (useTouch) {
            touch = new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 0);
            dragVector = camera.ScreenToViewportPoint (touch - dragOrigin);
        } else {
            dragVector = camera.ScreenToViewportPoint (Input.mousePosition - dragOrigin);
        }
        float x = dragSpeed;
        float z = dragSpeed;
        // Landscape screens boost horizontal speed by 1.2 and portrait screens boost vertical
        // speed by 1.5. With dragSpeed 5 that gives x 6 and z 5, or x 5 and z 7.5.
        if (Screen.width > Screen.height) {
            x *= 1.2f;
        } else {
            z *= 1.5f;
        }
        move = Quaternion.Euler (helper.rotation.eulerAngles) * new Vector3 (helper.right.x * -dragVector.x * x, helper.forward.y * dragVector.y * z, 0);
        helper.localPosition += move;
        if (clamp) {
            if (borders == null) {
                borders = GameObject.FindGameObjectWithTag ("borders");
            } else if (borders.renderer.isVisible == false) {
                helper.position = Vector3.Lerp (helper.position, IsoCameraFollow.instance.helper.position, Time.deltaTime * 5);
            }
        }
        dragOrigin = Input.mousePosition;
    }

    bool RayCast(Vector3 point, out Vector3 res) {
        res = new Vector3();
        Ray ray = camera.ScreenPointToRay (point);
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit, camera.farClipPlane, Control.instance.groundMask)) {
            res = hit.point;
            return true;
        } 
        return false;
    }

    public static bool IsTouching(Touch touch) {
        return touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary;
    }

}
