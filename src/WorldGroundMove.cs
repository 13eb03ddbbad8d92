/*
 * Scrolls three ground layers at fractions of this object's x position to give a parallax effect.
 * It only does so when x has moved since the last update.
 */
using UnityEngine;

public class WorldGroundMove : MonoBehaviour {
    public Transform ground_1;
    public Transform ground_2;
    public Transform ground_3;
    private float moveX;
    private Vector3 pos;

	// Use this for initialization
	void Start () {
        moveX = transform.position.x;
	}
	
    void LateUpdate()
    {
        if (Mathf.Abs(transform.position.x - moveX) > 0.001f)
        {
            pos = ground_1.position;
            // The layers aim at 1/4, 1/6 and 1/8 of x, so x = 8 targets 2, about 1.33 and 1, each
            // moving at most 100 units per second.
            pos.x = transform.position.x / 4;

            ground_1.position = Vector3.MoveTowards(ground_1.position, pos, Time.deltaTime * 100);


            pos = ground_2.position;
            pos.x = transform.position.x / 6;
            ground_2.position = Vector3.MoveTowards(ground_2.position, pos, Time.deltaTime * 100);


            pos = ground_3.position;
            pos.x = transform.position.x / 8;
            ground_3.position = Vector3.MoveTowards(ground_3.position, pos, Time.deltaTime * 100);

            moveX = transform.position.x;
        }
    }
}
