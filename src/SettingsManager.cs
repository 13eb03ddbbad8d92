/*
 * Runs a settings panel with a music toggle, a sound toggle and a close button. A click records
 * which toggle was hit, blocks every button collider and slides the toggle's knob for half a
 * second. When the slide ends, a callback saves the new 0/1 state to SceneSingleInstance and
 * PlayerPrefs, starts or stops music, and turns the colliders back on.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour {
    public Transform button1;
    public Transform button2;
    public Transform closeBtn;
    public Transform changeUser;

    /// <summary>
    /// The running tween, shared between ButtonChange and the finish callbacks, which destroy it.
    /// </summary>
    private TweenPosition pos;

    /// <summary>
    /// 1 for the music toggle and 2 for sound; the click handlers set it and PosFinished and
    /// PosFinished2 read it to choose what to save.
    /// </summary>
    private int type;

	void Start () {
        UIEventListener.Get(button1.gameObject).onClick = MusicClick;
        UIEventListener.Get(button2.gameObject).onClick = SoundClick;
        UIEventListener.Get(closeBtn.gameObject).onClick = CloseView;

        ButtonInit(button1, SceneSingleInstance.GetInstance().Music);
        ButtonInit(button2, SceneSingleInstance.GetInstance().Sound);
    }

    void MusicClick(GameObject obj)
    {
        type = 1;

        ButtonChange(obj);
    }

    void SoundClick(GameObject obj)
    {
        type = 2;

        ButtonChange(obj);
    }

    /// <summary>
    /// Only state 0 changes the button: the knob (child 1) moves to x = -115 and the on-sprite
    /// (child 0) is hidden. Any other state keeps the layout as placed in the scene.
    /// </summary>
    void ButtonInit(Transform button,int state)
    {
        if (state == 0)
        {
            button.GetChild(1).localPosition = new Vector3(-115f, 0, 0);
            button.GetChild(0).GetComponent<UISprite>().enabled = false;
        }
    }

    /// <summary>
    /// The on-sprite's enabled flag is the toggle's current state. If it is on, the knob slides to
    /// -115 and PosFinished turns it off. If it is off, the sprite shows at once, the knob slides
    /// to 145 and PosFinished2 turns it on. Colliders stay off meanwhile, so a second tap cannot
    /// replace pos or type before the callback reads them.
    /// </summary>
    void ButtonChange(GameObject obj)
    {
        CloseCollider(false);

        UISprite sp = obj.transform.GetChild(0).GetComponent<UISprite>();
        if (sp.enabled)
        {
            // Each click adds a new TweenPosition, and the finish callback destroys it, so tweens
            // do not pile up on the knob.
            pos = obj.transform.GetChild(1).gameObject.AddComponent<TweenPosition>();
            pos.from = obj.transform.GetChild(1).transform.localPosition;
            pos.to = new Vector3(-115f, 0, 0);
            pos.duration = 0.5f;
            pos.style = UITweener.Style.Once;
            pos.method = UITweener.Method.BounceIn;

            pos.AddOnFinished(new EventDelegate(PosFinished));
        }
        else
        {
            sp.enabled = true;
            pos = obj.transform.GetChild(1).gameObject.AddComponent<TweenPosition>();
            pos.from = obj.transform.GetChild(1).transform.localPosition;
            pos.to = new Vector3(145f, 0, 0);
            pos.duration = 0.5f;
            pos.style = UITweener.Style.Once;
            pos.method = UITweener.Method.BounceIn;

            pos.AddOnFinished(new EventDelegate(PosFinished2));
        }
        
    }

    void PosFinished()
    {
        GameObject.Destroy(pos);
        CloseCollider(true); 

        if (type == 1)
        {
            button1.transform.GetChild(0).GetComponent<UISprite>().enabled = false;
            SceneSingleInstance.GetInstance().Music = 0;
            PlayerPrefs.SetInt("Music", 0);

            // Only music has a source to stop; turning sound off just changes the flag that
            // SoundManager.Update checks before the tap sound.
            SoundManager.GetInstance()._musicSourse.Stop();
        }
        else if (type == 2)
        {
            button2.transform.GetChild(0).GetComponent<UISprite>().enabled = false;
            SceneSingleInstance.GetInstance().Sound = 0;
            PlayerPrefs.SetInt("Sound", 0);
        }

    }

    void PosFinished2()
    {
        GameObject.Destroy(pos);
        CloseCollider(true);
        
        if (type == 1)
        {
            SceneSingleInstance.GetInstance().Music = 1;
            PlayerPrefs.SetInt("Music", 1);

            SoundManager.GetInstance()._musicSourse.Play();
        }
        else if (type == 2)
        {
            SceneSingleInstance.GetInstance().Sound = 1;
            PlayerPrefs.SetInt("Sound", 1);
        }
    }

    void CloseCollider(bool value)
    {
        button1.GetComponent<BoxCollider2D>().enabled = value;
        button2.GetComponent<BoxCollider2D>().enabled = value;
        closeBtn.GetComponent<BoxCollider2D>().enabled = value;
        changeUser.GetComponent<BoxCollider2D>().enabled = value;
    }

    void CloseView(GameObject obj)
    {
        GameObject root = GameObject.Find("UI Root");
        if (root != null)
        {
            MainView mv = root.GetComponent<MainView>();
            if (mv != null)
            {
                mv.OpenWorldDrag(true);
            }
        }

        GameObject.Destroy(this.gameObject);
    }

}
