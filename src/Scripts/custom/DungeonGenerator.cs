using UnityEngine;

// Walls at random in the loaded dungeon level, clear around its middle
public static class DungeonGenerator
{
	public static int wallLayer = 10;

	public static void Init()
	{
		for (int x = -12; x <= 12; x += 3) {
			for (int z = -12; z <= 12; z += 3) {
				if (x * x + z * z < 20 || Random.Range(0, 100) < 60) continue;
				GameObject wall = new GameObject("Wall");
				wall.layer = wallLayer;
				wall.transform.parent = Scenes.loadedScene.transform;
				wall.transform.position = new Vector3(x, 0, z);
				wall.AddComponent<BoxCollider>().size = new Vector3(3, 2, 3);
				wall.AddComponent<MeshRenderer>();
			}
		}
	}
}
