/*
 * Spawns floating text from the jumpText prefab, grows it and fades its alpha each frame until it
 * reaches 1.5 times its starting size, then destroys it.
 */
using UnityEngine;
using System.Collections;

public class core_extraEffects : MonoBehaviour {

	public IEnumerator jumpText(Vector3 pos,string text){
		// Offset one unit along this object's local negative x.
		GameObject txt = (GameObject)Instantiate(Resources.Load("jumpText"),pos+transform.TransformDirection(-1,0,0),transform.rotation);
		txt.GetComponent<TextMesh>().text = text;
		Vector3 targetScale=txt.transform.localScale*1.5f;
		float alpha = txt.renderer.material.color.a;
		// Growth is 0.05 per second, so text at scale 1 takes about 10 seconds to reach 1.5 and
		// loses about 1.0 alpha on the way.
		while(txt.transform.localScale.x<targetScale.x){
			txt.transform.localScale=new Vector3(txt.transform.localScale.x+0.05f*Time.deltaTime,txt.transform.localScale.y+0.05f*Time.deltaTime,txt.transform.localScale.z+0.05f*Time.deltaTime);
			alpha-=0.1f*Time.deltaTime;
			txt.renderer.material.color=new Color(txt.renderer.material.color.r,txt.renderer.material.color.g,txt.renderer.material.color.b,alpha);
			yield return 0;
		}
		Destroy(txt.gameObject);
	}
}
