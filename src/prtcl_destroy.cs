using UnityEngine;

public class prtcl_destroy : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Removes the whole parent object once every particle has finished, so the effect cleans
		// itself up.
		if (particleSystem.IsAlive () == false) {
			Destroy (gameObject.transform.parent.gameObject);
		}
	}
}
