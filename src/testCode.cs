using UnityEngine;

public class testCode : MonoBehaviour {
	/// <summary>
	/// Light intensity swings between minL and maxL at 1 unit per second.
	/// </summary>
	public float cState = 5f;
	public bool goingUp;
	public float minL;
	public float maxL = 10f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Reverses at each bound, so cState can overshoot a bound by one frame's step.
		if (cState < minL) {
			goingUp = true;		
		}
		
		if (cState > maxL) {
			goingUp = false;		
		}
		
		if (goingUp) {
			cState += 1f * Time.deltaTime;		
		} else {
			cState -= 1f * Time.deltaTime;		
		}
		
		GetComponent <Light>().intensity = cState;
		
	}
}
