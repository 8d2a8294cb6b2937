using UnityEngine;

/// <summary>
/// Trigger that remembers the last collider with trackTag that is still inside it.
/// </summary>
public class AI_targetTracker : MonoBehaviour
{
	//people it reacts to
	public string trackTag = "Player";
	public GameObject target;
	public bool inTrigger;
	
	void OnTriggerEnter2D(Collider2D victim)
	{
		if (victim.gameObject.tag == trackTag)
		{
			inTrigger = true;
			target = victim.gameObject;
		}
	}
	
	void OnTriggerExit2D(Collider2D victim)
	{
		if (victim.gameObject.tag == trackTag)
		{
			inTrigger = false;
			// Any tagged collider leaving clears the target, even when another is still inside.
			target = null;
		}
	}
}
