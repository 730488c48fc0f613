/*
 * Rolls an entity state's drop table and spawns the results. OnEntityDrop starts a coroutine that
 * blocks the entity from being destroyed, plays the state's action and waits out its delay if one
 * is set, then spawns items through DropItem for each entry that passes its chance roll, one frame
 * apart. Items whose type has drop set become GameItemDrop pickups in the world, and all others go
 * straight into PlayerItems. dropNow and allowDestroy stay set until the whole sequence ends.
 */
using UnityEngine;
using System.Collections;

public class GameDrop : MonoBehaviour {
	public static int droppedItems = 0;
	public bool dropNow = false;
	public static GameDrop instance;
	/// <summary>
	/// Counts up to this limit spawn as separate pickups of one item each. Larger counts spawn one
	/// pickup that carries the whole count.
	/// </summary>
	int maxSeparateDrop = 5;


	void Awake() {
		instance = this;
	}
	
	public void OnEntityDrop(object entity) {
		StartCoroutine(StartDrop(entity as GameObject));
	} 
	

	IEnumerator StartDrop(GameObject entityObject) {
		dropNow = true;
		Entity entity = entityObject.GetComponent<Entity>();
		EntityStateType state = entity.state.currentState;
		entity.allowDestroy = false;
		
		if( state.actionDelay != 0 ) {
			StartCoroutine(PlayerCharacter.Action(state.action, state.actionDelay));
			yield return new WaitForSeconds(state.actionDelay);
		}
		
		foreach(EntityDropItem drop in state.dropItems) {
			if( Random.Range(0, 100) < drop.chance ) {
				// Integer Random.Range excludes its upper bound, so minCount 1 and maxCount 3
				// rolls 1 or 2. If min equals max, the roll returns min.
				int dropCount = Random.Range(drop.minCount, drop.maxCount);
				if( dropCount <= maxSeparateDrop) {
					for(int i = 0; i < dropCount; i++) {
						DropItem(entity, Items.GetItemType(drop.itemType), 1);
					}
				} else {
					DropItem(entity, Items.GetItemType(drop.itemType), dropCount);
				}
				
				// Waiting a frame after each successful entry spreads the spawns out. Entries that
				// fail their chance roll don't wait.
				yield return new WaitForEndOfFrame();
			}
		}
		// With dropOnce set, the table is emptied, so a later drop from the same state yields
		// nothing.
		if(entity.state.currentState.dropOnce) {
			entity.state.currentState.dropItems = new EntityDropItem[0];
		}
		yield return new WaitForEndOfFrame();
		dropNow = false;
		entity.allowDestroy = true;
	}
	
	public static void DropItem(Entity entity, ItemType itemType, int dropCount = 1) {
		if(itemType.drop) {
			GameObject go = itemType.InstantiateItem();
			go.GetComponent<GameItemDrop>().Drop(entity, dropCount);
		} else {
			PlayerItems.AddItem(itemType.name, dropCount);
		}
	}
}
