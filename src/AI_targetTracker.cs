using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger that remembers the last collider with trackTag that is still inside it.
/// </summary>
public class AI_targetTracker : MonoBehaviour
{
	//people it reacts to
	public string trackTag = "Player";
	public GameObject target;
	public bool inTrigger;
	List <GameObject> inside = new List <GameObject>();
	
	void OnTriggerEnter2D(Collider2D victim)
	{
		if (victim.gameObject.tag == trackTag)
		{
			inTrigger = true;
			target = victim.gameObject;
			inside.Add(victim.gameObject);
		}
	}
	
	void OnTriggerExit2D(Collider2D victim)
	{
		if (victim.gameObject.tag == trackTag)
		{
			// The target falls back to the last tagged collider still inside, or to none.
			inside.Remove(victim.gameObject);
			inTrigger = inside.Count > 0;
			target = inTrigger ? inside[inside.Count-1] : null;
		}
	}
}
