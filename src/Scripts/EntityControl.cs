using UnityEngine;

public class EntityControl : MonoBehaviour
{
	public bool movable = true;
	public bool boarded;
	public bool road;
	public bool packable = true;
	public float selectorScale = 1;
	public float selectorShift;
	public float height = 1;
	public float minClickDistance = 1.5f;
	// The angles about y that Rotate steps through
	public float[] rotations;

	// The next angle after the current one
	void Rotate()
	{
		float y = transform.eulerAngles.y;
		int next = 0;
		// Angles are compared rounded to whole degrees. If none matches, next stays 0 and the
		// first angle is used. An empty rotations array throws.
		for (int i = 0; i < rotations.Length; i++) if (Mathf.Round(rotations[i]) == Mathf.Round(y)) next = (i + 1) % rotations.Length;
		transform.eulerAngles = new Vector3(0, rotations[next], 0);
		if (Entities.OnEntitiesUpdateEvent != null) Entities.OnEntitiesUpdateEvent();
	}
}
