/*
 * Shows the guns a chest can contain as a slideshow driven by frame counts. Setup destroys earlier
 * entries, clones the hidden sample once for each gun and keeps each clone hidden. Update counts
 * frames and, once the count passes changeCount, switches between a placeholder image and the
 * current gun. A gun stays up for 51 frames and the placeholder for 11, and the index wraps back
 * to the first gun after the last.
 */
using System.Collections.Generic;

using UnityEngine;

public class CFChestGunCardController : MonoBehaviour
{

    public GameObject chestGuns;

    public GameObject sampleItemController;

	public GameObject nonGunImage;

    private List<CFChestGunItemChestController> listChestGuns;

    private int currentGunIndex=0;
    private int frameCount;
    private int changeCount=10;

    public void Setup(ChestData chestData)
    {
		// Restarts at the first gun with the placeholder showing; frameCount and changeCount keep
		// their old values.
		currentGunIndex=0;
		nonGunImage.SetActive(true);
		sampleItemController.gameObject.SetActive(false);
        if (this.listChestGuns != null && this.listChestGuns.Count > 0)
        {
            for (int i = 0; i < this.listChestGuns.Count; i++)
            {
                Destroy(listChestGuns[i].gameObject);
            }
        }
        // A fresh list is made even when the chest has no guns, so Update finds it empty and keeps
        // only the placeholder on.
        this.listChestGuns = new List<CFChestGunItemChestController>();

        if (chestData.guns == null || chestData.guns.Count <= 0)
        {
            return;
        }
        Debug.LogWarning("setup chest gun card : " + chestData.guns.Count);

        foreach (var cardData in chestData.guns)
        {
            GameObject objectGun = Instantiate(sampleItemController);
            objectGun.transform.SetParent(chestGuns.transform);
            objectGun.transform.localScale = Vector3.one;
            objectGun.transform.localPosition = Vector3.zero;
			
            CFChestGunItemChestController gunChest = objectGun.GetComponent<CFChestGunItemChestController>();

            gunChest.Setup(cardData);
			gunChest.gameObject.SetActive(false);
			
            this.listChestGuns.Add(gunChest);
        }
    }
	
	void changeGunImage(){
		if(nonGunImage.activeSelf){
			nonGunImage.SetActive(false);
			listChestGuns[currentGunIndex].Active(true);
			changeCount=50;
		} else {
			listChestGuns[currentGunIndex].Active(false);
			nonGunImage.SetActive(true);
			currentGunIndex++;
			// With 3 guns, index 2 advances to 3 and wraps back to 0.
			currentGunIndex = currentGunIndex >= listChestGuns.Count?0:currentGunIndex;
			changeCount=10;
		}
	}
	
	void Update(){
		if((listChestGuns ==null || listChestGuns.Count <= 0) ){
			nonGunImage.SetActive(true);
			return;
		}
		
		frameCount++;
		if(frameCount	> changeCount){
			frameCount=0;
			changeGunImage ();
		}
	}
	
	
		

}
