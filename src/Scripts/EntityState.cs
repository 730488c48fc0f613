using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class EntityDropItem
{
	public int chance = 100;
	public string itemType;
	public int minCount = 1;
	public int maxCount = 2;
}

[Serializable]
public class EntityStateType
{
	public string name;
	public int timer;
	public ItemPrice[] timerItems;
	public ItemPrice[] requiredItems;
	public Texture2D actionIcon;
	public string action;
	public float actionDelay;
	public EntityDropItem[] dropItems;
	public bool dropOnce;
	public int maxDrops;
}

public class EntityState : MonoBehaviour
{
	public EntityStateType[] states;

	[NonSerialized]
	public EntityStateType currentState;
	[NonSerialized]
	public bool timerOn;
	[NonSerialized]
	public long currentTimer;
	[NonSerialized]
	public bool frozen;
	[NonSerialized]
	public int currentDrops;

	public void UpdateState(bool click = false, bool drop = false) { throw new NotImplementedException("issue 4"); }
	public void ChangeState(string stateName) { throw new NotImplementedException("issue 4"); }
	public void NextState() { throw new NotImplementedException("issue 4"); }
	public void TimerEnd() { throw new NotImplementedException("issue 4"); }
	public IEnumerator Drop(bool next) { throw new NotImplementedException("issue 4"); }
	public void OnSuccess(ItemPrice[] paidItems) { throw new NotImplementedException("issue 4"); }
}
