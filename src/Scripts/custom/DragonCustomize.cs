/*
 * Dresses the dragon in costumes. Each costume sets four materials and bone scales. The costume
 * owned is chosen after the next scene change, and LateUpdate reapplies the scales every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class DragonCostume {
    public string name;
    public Vector3 rootScale;
    public Vector3 headScale;
    public Vector3 elbowsScale;
    public Material mainMaterial;
    public Material backMaterial;
    public Material eyesMaterial;
	public Material hornsMaterial;
}

public class DragonCustomize : MonoBehaviour
{
    public GameObject mesh;
    public GameObject rootBone;
    public GameObject headBone;
    public GameObject elbowLeftBone;
    public GameObject elbowRightBone;

    public DragonCostume[] costumes;
    private DragonCostume currentCostume;

    private void Start()
    {
        // Init is subscribed here and removes itself when it runs, so the costume is applied once,
        // after the next scene change.
        Game.ChangeSceneEvent += Init;
    }

    private void OnDestroy()
    {
        Game.ChangeSceneEvent -= Init;
    }

    private void Init() {
        Game.ChangeSceneEvent -= Init;
        currentCostume = GetCurrentCostume();
        if (currentCostume != null) StartCoroutine(Customize(currentCostume, false));
    }

    private DragonCostume GetCurrentCostume() {
        foreach (DragonCostume costume in costumes) {
            // Picks the first costume in array order with a positive item count.
            if (PlayerItems.GetItem(costume.name, true).count > 0) return costume;
        }

        return null;
    }
	
    private DragonCostume GetCostumeByName(string costumeName) {
        foreach (DragonCostume costume in costumes) {
            if (costume.name == costumeName) return costume;
		}
        return null;
    }

    private void LateUpdate()
    {
        if (currentCostume != null) {
            // LateUpdate runs after animation, so these scales override any animated bone scale
            // every frame.
            transform.localScale = currentCostume.rootScale;
            headBone.transform.localScale = currentCostume.headScale;
            elbowLeftBone.transform.localScale = currentCostume.elbowsScale;
            elbowRightBone.transform.localScale = currentCostume.elbowsScale;
        }
        else {
            // With no costume the root is 0.85 and the head 1.25. Elbow scales are left unchanged.
            transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            headBone.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
        }
    }

    public void Customize(string costumeName) {
        DragonCostume costume = GetCostumeByName(costumeName);
        // Unknown names are ignored.
        if (costume != null)  StartCoroutine(Customize(costume, true));
    }

    public IEnumerator Customize(DragonCostume costume, bool fx = true) {
	
        // The player-triggered path plays effects and waits half a second before swapping, while
        // the restore from Init swaps at once.
        if (fx) {
			// Effects
            Effects.Spawn("destroy", transform.position, 2);
            Effects.Spawn("lightning", transform.position, 5);
            Effects.Spawn("lightning", transform.position, 5);
            yield return new WaitForSeconds(0.5f);
        }
		
	     Material[] materials = new Material[4];
         materials[0] = costume.mainMaterial;
         materials[1] = costume.backMaterial;
         materials[2] = costume.eyesMaterial;
		 materials[3] = costume.hornsMaterial;
         // Renderer materials map by index to submeshes, so this order must match the mesh.
         mesh.renderer.materials = materials;

        Player.instance.SetVar("costume", costume.name);
		
		// Clear previous costume item
		foreach (DragonCostume costumeType in costumes) {
			if (costumeType != costume) {
    			PlayerItem costumeItem = PlayerItems.GetItem(costumeType.name, false);
    			if (costumeItem != null && costumeItem.count > 0) PlayerItems.RemoveItem(costumeType.name, 1);
			}
        }

        currentCostume = costume;
    }
}
