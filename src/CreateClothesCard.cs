using UnityEngine;
using System.Collections.Generic;

public class CreateClothesCard:MonoBehaviour
{
		void Start ()
		{
				Dictionary<string, Object> assetsByName = new Dictionary<string, Object> ();
				GameObject clothesCard = Resources.Load ("Prefab/UI/ClothesCard", typeof(GameObject)) as GameObject;
				Object[] assets = Resources.LoadAll ("charater/wuguan");
				List<string> names = new List<string> ();
				foreach (Object o in assets) {
						// Duplicate asset names are skipped, so each name is kept once.
						if (!assetsByName.ContainsKey (o.name)) {
								assetsByName.Add (o.name, o);
								if (o.name != null) {
										names.Add (o.name);
								}
						}
				}

				Transform[] container = GetComponentsInChildren<Transform> ();
				// The loop starts at 1 because index 0 is this object's own transform.
				for (int i =1; i <container.Length; i++) {
						// Random.Range on ints leaves out the upper bound, so this picks any name
						// from 0 to Count-1. The sprite is set on the prefab itself, before each
						// child is made from it.
						clothesCard.GetComponent<UI2DSprite> ().sprite2D = assetsByName [names [Random.Range (0, names.Count)]] as Sprite;
						GameObject child = NGUITools.AddChild (container [i].gameObject, clothesCard); 
						child.GetComponent<UI2DSprite> ().MakePixelPerfect (); 
						child.name = "banzhengyan_" + i;
				}
		}
}
