/*
 * Copies the saved magic, points, equipment IDs and magic type from PlayerPrefs onto the given
 * object's actor_topMovement; any key never saved reads as 0.
 */
using UnityEngine;

public class core_saved : MonoBehaviour {

	public void provideSaved(GameObject actor){
		actor.GetComponent<actor_topMovement>().magic=PlayerPrefs.GetInt("magic");
		actor.GetComponent<actor_topMovement>().points=PlayerPrefs.GetInt("points");
		actor.GetComponent<actor_topMovement>().chestID=PlayerPrefs.GetInt("chestID");
		actor.GetComponent<actor_topMovement>().hatID=PlayerPrefs.GetInt("hatID");
		actor.GetComponent<actor_topMovement>().capeID=PlayerPrefs.GetInt("capeID");
		actor.GetComponent<actor_topMovement>().glovesID=PlayerPrefs.GetInt("glovesID");
		actor.GetComponent<actor_topMovement>().magicType=PlayerPrefs.GetInt("magicType");
	}
}
