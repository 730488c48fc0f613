using UnityEngine;

public static class Effects
{
	// The effect prefab of that name; 0 seconds keeps it
	public static GameObject Spawn(string name, Vector3 position, float autoDestructSeconds)
	{
		GameObject effect = (GameObject)Object.Instantiate(Resources.Load(name));
		effect.name = name;
		effect.transform.position = position;
		if (autoDestructSeconds > 0) Object.Destroy(effect, autoDestructSeconds);
		return effect;
	}
}
