using UnityEngine;

public class Entity : MonoBehaviour
{
	[System.NonSerialized]
	public EntityType type;
	[System.NonSerialized]
	public EntityState state;
	[System.NonSerialized]
	public EntityControl control;
	[System.NonSerialized]
	public bool allowDestroy = true;

	void Awake()
	{
		state = GetComponent<EntityState>();
		control = GetComponent<EntityControl>();
	}

	// Back to the items, out of the world and the saved entities
	public void Pack()
	{
		// The item is named after the object, which LoadEntity set to the asset name.
		PlayerItems.AddItem(name, 1);
		Entities.DestroyEntity(gameObject, true);
	}
}
