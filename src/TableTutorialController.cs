/*
 * Controls the room-list tutorial arrow. Nothing happens until SetTutorialRoom attaches the arrow
 * to an anchor. After that, each frame shows the arrow only when a stage has been played and there
 * are no trophies.
 */
using UnityEngine;

public class TableTutorialController : MonoBehaviour {
	public GameObject RoomArrow;
	bool isSet;

	void Update()
	{
		if (isSet == false)
			return;
		
		if (FHPlayerProfile.instance.playStage > 0 && FHPlayerProfile.instance.trophy == 0) {
			RoomArrow.SetActive(true);
		}else {
			RoomArrow.SetActive(false);
		}
	}

	public void SetTutorialRoom(GameObject tutorialRoomAnchor)
	{
		isSet = true;
		ArrowController ac = RoomArrow.GetComponent<ArrowController>();
		if (ac != null) {
			ac.followObject = tutorialRoomAnchor;
		}
	}
}
