/*
 * Keeps one persistent audio manager. It plays a tap sound on each new single touch while sound is
 * on, swaps background clips and plays them while music is on, and turns the back key into a quit
 * prompt. Start loads the Music and Sound flags from PlayerPrefs, defaulting to 1, into
 * SceneSingleInstance, and the other methods read them there.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public AudioSource _audioSourse;
    public AudioSource _musicSourse;

    public AudioClip touchCamera;

    public AudioClip mainMusic;
    public AudioClip houseMusic;
    public AudioClip shopMusic;
    public AudioClip fishMusic;

    public AudioClip startMuisc;

    private SceneSingleInstance sceneSingleInstance;

    public bool onKeyBack = true;

    private static SoundManager instance;

    private SoundManager() { }

    /// <summary>
    /// Returns the cached instance or the first SoundManager in the scene, which is null if none
    /// exists yet.
    /// </summary>
    public static SoundManager GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        }
        return instance;
    }

    void Start()
    {
        // The scene holding this manager is loaded again (after a log out), while the one kept
        // from before still lives: the newer one goes, so taps and the back key are answered once.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        sceneSingleInstance = SceneSingleInstance.GetInstance();
        sceneSingleInstance.Music = PlayerPrefs.GetInt("Music", 1);
        sceneSingleInstance.Sound = PlayerPrefs.GetInt("Sound", 1);

        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        // This stays null on a duplicate that returned early from Start, so that copy does nothing
        // until it is destroyed.
        if (sceneSingleInstance == null)
        {
            return;
        }
        if (sceneSingleInstance.Sound == 1 && Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                _audioSourse.Play();
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnKeyDown(null);
        }
    }

    public void OnKeyDown(string str)
    {
        // onKeyBack blocks a second prompt while one is showing; only the cancel response sets it
        // true again.
        if (onKeyBack)
        {
            onKeyBack = false;
            AlertHelper.ShowAlert("是否退出游戏", QuitGameResponse, CancelQuitGameResponse);
        }
    }

    void QuitGameResponse()
    {
        // The report is skipped when no player is loaded, but the app quits either way.
        if (UserData.Instance().OwnerInfo != null && UserData.Instance().OwnerInfo.Player != null)
        {
            LoginService.CtosAction(6, UserData.Instance().OwnerInfo.Player.PlayerCode, "melbera", 1, "01-01", "FS001", string.Empty, string.Empty, false, null, string.Empty);
        }
        Application.Quit();
    }
    void CancelQuitGameResponse()
    {
        onKeyBack = true;
    }


    void cancelappquit(string str)
    {
        // Resets the flag by method name one second later instead of at once.
        Invoke("CancelQuitGameResponse", 1f);
    }

    public void SetAudio(AudioClip clip)
    {
        _audioSourse.clip = clip;
    }

    public void SetMusic(AudioClip clip, bool autoPlay = true)
    {
        _musicSourse.clip = clip;
        // Relies on Start having set sceneSingleInstance; with autoPlay false the clip is only
        // loaded.
        if (sceneSingleInstance.Music == 1 && autoPlay)
        {
            _musicSourse.Play();
        }
    }

}
