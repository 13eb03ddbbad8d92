/*
 * Slides the camera sideways between three stops and walks the player transform along with it.
 * Start places the camera at the negative of calulate() for the screen's aspect ratio and records
 * that x as the left stop; the right stop is its negation and the middle stop is 0. changeMain
 * cancels any slide in progress, shows the collider mask and starts a coroutine that eases the
 * camera and the player a little each frame. When the camera arrives, the coroutine hides the
 * mask, snaps the camera, plays "nowalk" and mirrors the player. TurnToLeft only sets a flag that
 * the next slide reads.
 */
using UnityEngine;
using System.Collections;

public class CameraPositionMove : MonoBehaviour {

    public Transform playerPosition;
    public Transform colliderMask;
    public MainPosition left;
    private float realPlayerMove = 0f;

    public MainPosition middle = MainPosition.middle;
    public MainPosition right = MainPosition.right;

    private float leftX = 0f;

    public bool turnLeft = false;
	// Use this for initialization
	void Start () {
        this.transform.position = new Vector3(-this.calulate(),
            this.transform.position.y,this.transform.position.z);
        leftX = transform.position.x;
        // The player's starting x is kept as the base for returning to the middle stop.
        realPlayerMove = this.playerPosition.transform.position.x;
	}

    public void CreatePlayerBack()
    {
        
    }

    private float calulate()
    {
        // Example: at 16:9 the ratio is 1.7778, so the result is -5.4059 * 1.7778 + 12.488 ≈ 2.88,
        // and Start puts the camera at x ≈ -2.88. At 4:3 the result is ≈ 5.28. At ratios above
        // about 2.31 the result turns negative, which swaps the signs of the left and right stops.
        var bili = (float)Screen.width/Screen.height;
        //固定摄像机在正确的显示位置上
        return -5.4059f * bili + 12.488f;
    }

    public void changeMain(MainPosition po)
    {
        this.colliderMask.gameObject.SetActive(true);
        // Stopping the old slide first keeps two coroutines from pulling the camera toward
        // different targets.
        StopAllCoroutines();
        switch (po)
        {
            case MainPosition.left:
                StartCoroutine(ChangePositonMainCamera(leftX));
                break;
            case MainPosition.middle:
                StartCoroutine(ChangePositonMainCamera(0));
                break;
            case MainPosition.right:
                StartCoroutine(ChangePositonMainCamera(-leftX));
                break;            
        }
    }

    public void TurnToLeft()
    {
        print("TurnToLeft");
        this.turnLeft = true;
    }

    IEnumerator ChangePositonMainCamera(float v)
    {
        if (turnLeft)
        {
            print("fff");
            // With turnLeft set, the player is first reset to an unmirrored scale; the flag is
            // cleared when the slide ends.
            this.playerPosition.transform.localScale = Vector3.one;
        }

        this.playerPosition.GetComponentInChildren<Animator>().SetTrigger("walk");
        float playerMove = 0;
        // The player's target is offset from where the player is now by the left stop's distance.
        // Example: with leftX = -2.88 and the player at 1, a slide to the right stop (v = 2.88)
        // targets 1 - (-2.88) = 3.88. The middle stop is computed from the x recorded in Start
        // instead.
        if(v>0)
        {
            playerMove = playerPosition.position.x - leftX;
        }
        else if (v < 0)
        {
            playerMove = playerPosition.position.x + leftX;
        }
        else if (v == 0)
        {
            playerMove = realPlayerMove - leftX;
        }
        float time = 0;
        Vector3 targetPosition = new Vector3(v,this.transform.position.y,this.transform.position.z);
        Vector3 temp = Vector3.zero;
        // Each frame SmoothStep starts from the current position with t = time * 0.2, which
        // reaches 1 after 5 seconds, so the camera closes in faster than a plain ease. The loop
        // ends once the camera is within 0.03 of v. The player is not snapped, so it stops
        // wherever it has reached by then.
        while (Mathf.Abs(this.transform.position.x - v) > 0.03f)
        {
            temp = this.transform.position;
            temp.x= Mathf.SmoothStep(this.transform.position.x, v, time * 0.2f);
            this.transform.position = temp;
            temp = this.playerPosition.position;
            temp.x = Mathf.SmoothStep(playerPosition.position.x, playerMove, time * 0.2f);
            playerPosition.position = temp;
            time += Time.deltaTime;
            yield return 0;
        }
        this.colliderMask.gameObject.SetActive(false);
        this.transform.position = targetPosition;
        this.playerPosition.GetComponentInChildren<Animator>().SetTrigger("nowalk");
        // An x scale of -1 mirrors the player after every slide.
        temp = Vector3.one;
        temp.x = -1;
        this.playerPosition.transform.localScale = temp;
        turnLeft = false;
    }
}
