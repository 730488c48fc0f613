/*
 * Follows the target from a fixed diagonal offset, easing a shared lerpPosition toward it and
 * pulling the camera back along its view by the zoom amount. A drag while not sitting pauses
 * following so CameraDrag takes over. Sitting or disabled character movement resumes it.
 */
using UnityEngine;

public class IsoCameraFollow : MonoBehaviour {
  
    public Transform target;
    public  static bool follow = true;
    public Transform helper;
    public float distance;
    public float height = 5.0f;
    public static bool pause;
    public static IsoCameraFollow instance;
    public static Camera cam;
    /// <summary>
    /// Shared eased position. CameraDrag writes it while paused, so following resumes from the
    /// dragged spot.
    /// </summary>
    public static Vector3 lerpPosition;

    public void Awake() {
        instance = this;
        cam = camera;
        helper = new GameObject ("CameraHelper").transform;
        if (target) {
            SetTarget (target);
        }
    }

    public static void SetTarget(Transform newTarget) {

        instance.target = newTarget;
        instance.transform.position = instance.helper.transform.position;
        lerpPosition = instance.transform.position;
    }

    void LateUpdate() {
        float followSpeed = Time.deltaTime*5;
        bool sitting = PlayerCharacter.instance.currentAction == "sit";

        if (pause) {
            if (sitting || ! Control.enableCharacterMove) { pause = false; }
        }

        if ( ! target || pause ) {
            return;
        }

        if (!sitting && CameraDrag.isDrag) { pause = true; }

        // With distance 10 and height 5, the helper sits at the target plus (-10, 5, -10).
        helper.position = target.position + new Vector3( -distance, height, -distance );
        if (sitting) {
            // While sitting, the camera snaps to the helper with no easing and no zoom offset.
            transform.position = helper.position;
        } else {
            lerpPosition = Vector3.Lerp( lerpPosition, helper.position, followSpeed );
            transform.position = lerpPosition;
            transform.Translate (0, 0, -IsoCameraZoom.instance.zoom);
        }
    }

    public static void Follow() {
        pause = false;
    }

    public static void Pause() {
        pause = true;
    }

}
