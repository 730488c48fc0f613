/*
 * Moves the player character along a path from the Seeker, walking or running depending on how far
 * away the end is, and keeps the animation in step. SetTargetPoint requests a path, and
 * OnPathComplete stores it. FixedUpdate then calls Move, which steps through the waypoints at a
 * fixed speed and plays walk, run or idle. A helper transform lets the visible model turn smoothly
 * apart from the character's own rotation.
 */
using UnityEngine;

public class CharacterControl : MonoBehaviour {
    
    public GameObject marker;
    public bool move;
    public bool pathFinding;
    private float moveSpeed;
    private bool run;
    private Vector3 targetPoint;
    public Animation animator;
    public float walkSpeed = 0.7f ;
    public float runSpeed = 2f;
    public float minMoveDistance = 0.25f;
    public float maxMoveDistance = 20f;
    public float runDistance = 2f;
	public float stopDistance = 0.1f;
    private Seeker seeker;
    private Pathfinding.Path path;
    private int currentWaypoint = 0;
    private string currentAnimation = string.Empty;
    private Transform helper;

	void Start () {
        if ( animator == null) {
            animator = GetComponentInChildren<Animation> ();
        }
        helper = new GameObject ("CharacterHelper").transform;
        seeker = GetComponent<Seeker> ();
	}

	/// <summary>
	/// Idle is played only after walk or run, so other animations started through Play are left
	/// alone while standing.
	/// </summary>
	void FixedUpdate () {
        if ( Move ()) {
            if (run) {
                Play ("run");
            } else {
                Play ("walk");
            }
        } else {
            if (currentAnimation == "walk"|| currentAnimation == "run") {
                Play ("idle");
            }
        } 
	}

    /// <summary>
    /// Cross-fades only when the name changes. It then broadcasts OnAnimationChange to this object
    /// and its children, which need not handle it.
    /// </summary>
    public void Play(string animationName) {
        if (currentAnimation != animationName) {
            animator.CrossFade (animationName);
            currentAnimation = animationName;
            gameObject.BroadcastMessage( "OnAnimationChange", animationName, SendMessageOptions.DontRequireReceiver );
        }
    }

    public void Idle() {
        Play ("idle");
    }

    /// <summary>
    /// Stops first so the next FixedUpdate does not keep walking from the new spot along the old
    /// path.
    /// </summary>
    public void Teleport(Transform teleportPoint) {
        StopMovement ();
        transform.position = teleportPoint.position;
        transform.eulerAngles = teleportPoint.eulerAngles;
    }

    public void SetTargetPoint(Vector3 newPoint) {
        // Faces the point immediately only before any path has been received.
        if ( path == null ) {
            LookAtPoint (newPoint);
        }
        float distance = Vector3.Distance ( transform.position, newPoint );
        // Points closer than minMoveDistance, or at least maxMoveDistance away, stop the character
        // instead. With the defaults 0.25 and 20, a point 25 units away is ignored.
        if ( distance > minMoveDistance && distance < maxMoveDistance ) {
            move = true;
            seeker.StartPath (transform.position, newPoint, OnPathComplete);
        } else {
            StopMovement ();
        }
    }

    public void OnPathComplete(Pathfinding.Path p) {
        // Paths that arrive while the player is busy with an action are dropped.
        if( PlayerCharacter.instance.currentAction != string.Empty ) {
            return;
        }
        if ( ! p.error ) {
            path = p;
            currentWaypoint = 0;
            targetPoint = path.vectorPath[0];
            // The run decision uses straight-line distance to the final waypoint. With runDistance
            // 2, an end 3 units away runs and one 1.5 away walks.
            if (Vector3.Distance( transform.position, path.vectorPath[path.vectorPath.Count - 1]) > runDistance) {
                run = true;
            } else {
                run = false;
            }
            move = true;
            LookAtTargetPoint();
        } else {
            StopMovement();
            Debug.Log( "Yey, we got a path back. Did it have an error? "+p.error );
        }
    }

    public void StopMovement() {
        move = false;
        moveSpeed = 0;
        run = false;
        currentWaypoint = 0;
    }

    public void LookAtTargetPoint() {
        transform.LookAt( new Vector3 ( targetPoint.x, transform.position.y, targetPoint.z ) );
    }

    public void LookAtPoint(Vector3 lookAtPoint) {
        transform.LookAt( new Vector3 ( lookAtPoint.x, transform.position.y, lookAtPoint.z ) );
        helper.eulerAngles = transform.eulerAngles;
        // The model is snapped to the new heading so it does not visibly turn.
        animator.transform.eulerAngles = helper.eulerAngles;
    }

    /// <summary>
    /// With lerp, the model's yaw eases toward the body's by fixedDeltaTime×5 each step, which is
    /// 10% of the angle at 0.02; without lerp it snaps.
    /// </summary>
    public void LerpAnimator(bool lerp = true) {
        helper.position = transform.position;
        if (lerp) {
            helper.eulerAngles = new Vector3( transform.eulerAngles.x, 
                                              Mathf.LerpAngle( helper.eulerAngles.y , transform.eulerAngles.y, Time.fixedDeltaTime * 5 ),
                                              transform.eulerAngles.z); 
        } else {
            helper.eulerAngles = transform.eulerAngles;
        }
        animator.transform.eulerAngles = helper.eulerAngles; 
    }

    private bool Move() {
        if (path == null || ! move ) { 
            return false; 
        }
        float distance = Vector3.Distance ( transform.position, targetPoint);
        // Within stopDistance of the current waypoint, the next one becomes the target. It is
        // flattened to the character's height so the distance check stays horizontal.
        if ( distance < stopDistance  ) {
            currentWaypoint++;
            if ( currentWaypoint >= path.vectorPath.Count ) {
                StopMovement();
                return false;
            } else {
                targetPoint = path.vectorPath[ currentWaypoint ];
                targetPoint.y = transform.position.y;
            }
        }
        LookAtTargetPoint(); 
        LerpAnimator();
        if ( run ) {
            moveSpeed = (Time.fixedDeltaTime*runSpeed);
        } else {
            moveSpeed = (Time.fixedDeltaTime*walkSpeed);
        }
        // Moves forward along its own facing, which LookAtTargetPoint just set. Walking at 0.7
        // covers 0.014 units per 0.02 s step.
        transform.Translate (new Vector3(0, 0, 1) * moveSpeed);
        // Keeps the character from sinking below ground level zero.
        if ( transform.position.y < 0 ) {
            transform.position = new Vector3( transform.position.x, 0, transform.position.z );
        }
        return true;
    }

}
