/*
 * Toggles pieces of a dress-up character between two sprites and shows or hides a check marker
 * under the pressed button's transform. Each method finds the character parts by GameObject name
 * and reads the current state from the sprite or its name, then swaps the sprite. It then either
 * adds a Yescheck prefab instance as a child of pos or destroys the marker it finds by name.
 * Marker names differ per part, so toggling one part leaves the markers of other parts alone.
 */
using UnityEngine;

public class test : MonoBehaviour {
    public Sprite _zuoxie;
    public Sprite _youxie;
    public Sprite zuoxie_sprite;
    public Sprite youxie_sprite;
    public Sprite clothes_sprite;
    public Sprite _clothes;
    public Sprite _head;
    public Sprite head_sprite;
    public Sprite _head_behind;
    public Sprite head_behind_sprite;
	// Use this for initialization
	void Start () {
	
	}
	

    public void test_test(Transform pos) {
        GameObject myDisplay = GameObject.Find("mozhang");
        // An empty sprite loads charater/daoju from Resources and adds a marker named Yescheck.
        // Otherwise the sprite is cleared and the first object named Yescheck is destroyed.
        if (myDisplay.GetComponent<SpriteRenderer>().sprite == null)
        {
            Sprite sp = Resources.Load("charater/daoju", typeof(Sprite)) as Sprite;

            GameObject check = Resources.Load("Prefab/UI/Yescheck", typeof(GameObject)) as GameObject;
            if (sp != null)
            {

                myDisplay.GetComponent<SpriteRenderer>().sprite = sp;
                
            }
            if (check != null)
            {
                GameObject marker =  NGUITools.AddChild(pos.gameObject, check);
                marker.name = "Yescheck";
            }
        }
        else 
        {
            myDisplay.GetComponent<SpriteRenderer>().sprite = null;
            GameObject check = GameObject.Find("Yescheck");
            if (check != null)
            {
                // Destroy takes effect at the end of the frame, so the marker can still be found
                // until then.
                Destroy(check);
            }

        }

        
    }

    public void test_shoes(Transform pos) {
        GameObject zuoxie = GameObject.Find("zuoxie");
        GameObject youxie = GameObject.Find("youxie");
        if (zuoxie != null && youxie != null)
        {
            // The left shoe only swaps sprites; the Yescheck_shoes marker follows the right shoe
            // alone.
            if (zuoxie.GetComponent<SpriteRenderer>().sprite.name != "zuoxie")
            {
                zuoxie.GetComponent<SpriteRenderer>().sprite = zuoxie_sprite;
            }
            else 
            {
                zuoxie.GetComponent<SpriteRenderer>().sprite = _zuoxie;
                GameObject check = Resources.Load("Prefab/UI/Yescheck", typeof(GameObject)) as GameObject;

            }

            // When the right shoe's sprite is not named youxie, it becomes youxie_sprite and the
            // marker is removed. When it is, _youxie replaces it and a marker is added. This test
            // depends on the assigned sprites carrying those names.
            if (youxie.GetComponent<SpriteRenderer>().sprite.name != "youxie")
            {
                youxie.GetComponent<SpriteRenderer>().sprite = youxie_sprite;
                GameObject check = GameObject.Find("Yescheck_shoes");
                if (check != null)
                {
                    Destroy(check);
                }
            }
            else 
            {
                youxie.GetComponent<SpriteRenderer>().sprite = _youxie;
                GameObject check = Resources.Load("Prefab/UI/Yescheck", typeof(GameObject)) as GameObject;
                if (check != null)
                {
                    GameObject marker = NGUITools.AddChild(pos.gameObject, check);
                    marker.name = "Yescheck_shoes";
                }

            }
        }

    }

    public void test_clothes(Transform pos) {
        GameObject clothes =GameObject.Find("yifu");
        if (clothes != null)
        {
            // A sprite named yifu is replaced by clothes_sprite and gets a marker. Any other
            // sprite is reset to _clothes, and the Yescheck_clothes marker is destroyed.
            if (clothes.GetComponent<SpriteRenderer>().sprite.name == "yifu")
            {
                clothes.GetComponent<SpriteRenderer>().sprite = clothes_sprite;
                GameObject check = Resources.Load("Prefab/UI/Yescheck", typeof(GameObject)) as GameObject;
                if (check != null)
                {
                    GameObject marker = NGUITools.AddChild(pos.gameObject, check);
                    marker.name = "Yescheck_clothes";
                }
            }
            else 
            {
                clothes.GetComponent<SpriteRenderer>().sprite = _clothes;
                GameObject check = GameObject.Find("Yescheck_clothes");
                if (check != null)
                {
                    Destroy(check);
                }
            }
        }


    
    }

    public void test_head(Transform pos) {
        GameObject head = GameObject.Find("qiantoufa");
        GameObject head_behind = GameObject.Find("houtoufa");
        if (head != null && head_behind != null)
        {
            // The front hair decides the marker, while the back hair runs its own separate name
            // test and has no marker.
            if (head.GetComponent<SpriteRenderer>().sprite.name == "qiantoufa")
            {
                head.GetComponent<SpriteRenderer>().sprite = head_sprite;
                GameObject check = Resources.Load("Prefab/UI/Yescheck", typeof(GameObject)) as GameObject;
                if (check != null)
                {
                    GameObject marker = NGUITools.AddChild(pos.gameObject, check);
                    marker.name = "Yescheck_head";
                }
            }
            else
            {
                head.GetComponent<SpriteRenderer>().sprite = _head;
                GameObject check = GameObject.Find("Yescheck_head");
                if (check != null)
                {
                    Destroy(check);
                }
            }
            if (head_behind.GetComponent<SpriteRenderer>().sprite.name == "houtoufa")
            {
                head_behind.GetComponent<SpriteRenderer>().sprite = head_behind_sprite;
            }
            else 
            {
                head_behind.GetComponent<SpriteRenderer>().sprite = _head_behind;

            }

             
        }
    }

    public void OnSbmit() {
        print("OnSubmit");
    }
}
