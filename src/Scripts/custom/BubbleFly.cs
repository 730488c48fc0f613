/*
 * Rising decorative bubble that grows to a random size, drifts, slowly turns and removes itself
 * after 15 s.
 */
using UnityEngine;

public class BubbleFly : MonoBehaviour
{
	public Color[] randomColors;
	
	private float scaleSpeed = 0.1f;
	private float maxScale = 0.5f;
	private float flySpeed = 0.2f;
	
	private Vector3 flyDirection = new Vector3(0, 1, 1);
	
	private float timer = 15;
	
	private void Awake()
	{
		maxScale = Random.Range(0.4f, 0.6f);
		// Upward speed is fixed at 3, while sideways x and z each range over -2 to 2.
		flyDirection = new Vector3(Random.Range(-2f, 2f), 3, Random.Range(-2f, 2f));
		renderer.material.SetColor("_TintColor", randomColors[Random.Range(0, randomColors.Length)]);
	}
	
	private void Update()
	{
		float scale = maxScale;
		if (transform.localScale.x < maxScale) {
			// Grows by 0.1 per second, so from 0.1 it takes about 4 s to reach 0.5. The last step
			// may overshoot maxScale.
			scale = transform.localScale.x + Time.deltaTime * scaleSpeed;
			transform.localScale = new Vector3(scale, scale, scale);
		}
		
		// Speed scales with size, so small bubbles drift slower.
		float flyingNow = Time.deltaTime * flySpeed * scale;
		// Translate works in local space, so the slow yaw turns the path over time.
		transform.Translate(flyDirection * flyingNow);
		
		transform.Rotate(0, Time.deltaTime, 0);
		
		timer -= Time.deltaTime;
		if (timer < 0) Destroy(gameObject);
	}
}
