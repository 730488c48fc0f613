/*
 * Shows a tool mesh only while its matching animation plays.
 */
using UnityEngine;

public class PlayerCharacterTool : MonoBehaviour
{
	public string visibleAnimation = string.Empty;
	
	private void Awake()
	{
		renderer.enabled = false;
	}
	
	public void OnAnimationChange(string animationName) {
		// Exact match only; an empty visibleAnimation is shown only for an empty name.
		if (animationName == visibleAnimation) { 
			renderer.enabled = true;
		} else {
			renderer.enabled = false;
		}
	}
}
