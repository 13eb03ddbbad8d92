/*
 * Adds and removes a bubble under the root's third child. CreateSleepAnima instantiates the bubble
 * prefab there with a named sprite from the character's sheet, and DestroyQIPao destroys that
 * child's first child.
 */
using System.Linq;
using UnityEngine;

public class ForeAnimaEvent : MonoBehaviour {
	void Start () {
	}
	
	private void CreateSleepAnima(){
		// If no sprite has this name, FirstOrDefault returns null and the bubble shows no sprite.
		Sprite sp=Resources.LoadAll<Sprite>(SceneSingleInstance.GetInstance().charater+"qipao").Where(c=>c.name=="shuijiao").FirstOrDefault();		
		GameObject obj=(GameObject)Instantiate(GameSingleInstance.GetInstance().fuxiangqipao);
		obj.transform.parent=this.transform.root.GetChild(2).transform;
		obj.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite=sp;
		obj.transform.localPosition=new Vector3(0,0,-1);		
		
	}
	
	private void DestroyQIPao(){
		if(this.transform.root.GetChild(2).childCount>0)
			Destroy(this.transform.root.GetChild(2).GetChild(0).gameObject);
	}
	
}
