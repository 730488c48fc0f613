using UnityEngine;

public static class DungeonGenerator
{
	public static void Init() { throw new System.NotImplementedException("issue 6"); }
}
