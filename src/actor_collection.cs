/*
 * Holds five public sprite lists, one each for chest, cape, hat, gloves and effect; it has no
 * behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class actor_collection : MonoBehaviour
{

	public List <Sprite> chest = new List <Sprite>();
	public List <Sprite> cape = new List <Sprite>();
	public List <Sprite> hat = new List <Sprite>();
	public List <Sprite> gloves = new List <Sprite>();
	public List <Sprite> effect = new List <Sprite>();
}
