using UnityEngine;
using System.Collections.Generic;

public class CreateClothesCard:MonoBehaviour
{
		void Start ()
		{
				Dictionary<string, Object> trans = new Dictionary<string, Object> ();
				GameObject clothesCard = Resources.Load ("Prefab/UI/ClothesCard", typeof(GameObject)) as GameObject;
				Object[] bj = Resources.LoadAll ("charater/wuguan");
				List<string> str = new List<string> ();
				foreach (Object o in bj) {
						// Duplicate asset names are skipped, so each name is kept once.
						if (!trans.ContainsKey (o.name)) {
								trans.Add (o.name, o);
								if (o.name != null) {
										str.Add (o.name);
								}
						}
				}

				Transform[] container = GetComponentsInChildren<Transform> ();
				// The loop starts at 1 because index 0 is this object's own transform.
				for (int i =1; i <container.Length; i++) {
						// Random.Range on ints leaves out the upper bound, so this picks any name
						// from 0 to Count-1. The sprite is set on the prefab itself, before each
						// child is made from it.
						clothesCard.GetComponent<UI2DSprite> ().sprite2D = trans [str [Random.Range (0, str.Count)]] as Sprite;
						GameObject child = NGUITools.AddChild (container [i].gameObject, clothesCard); 
						child.GetComponent<UI2DSprite> ().MakePixelPerfect (); 
						child.name = "banzhengyan_" + i;
				}
		}
}
