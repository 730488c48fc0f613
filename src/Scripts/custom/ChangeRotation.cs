using UnityEngine;

/// <summary>
/// Sets a fixed world rotation at Start.
/// </summary>
public class ChangeRotation : MonoBehaviour
{
	public Vector3 rotation;
	
	private void Start() {
		transform.eulerAngles = rotation;
	}
}
