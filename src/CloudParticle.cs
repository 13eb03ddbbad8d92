/*
 * Moves a cloud left at its own random speed. Once it passes x -25 it reappears at x 25, at a
 * random height from 4 to 6, with a new speed.
 */
using UnityEngine;

public class CloudParticle : MonoBehaviour
{
    void Start()
    {
        pos = Vector3.one * 0.3f;
        ResetState();
    }

    void LateUpdate()
    {
        transform.Translate(Vector3.left * Time.deltaTime * speed);
        if (transform.position.x < -25f)
        {
            ResetState(25);
        }
    }

    private void ResetState(int x = 0)
    {
        float y = 0f;
        // x 0 marks the first call, which keeps the current x and y. Every reset sets z to the 0.3
        // from Start.
        if (x == 0)
        {
            pos.x = transform.position.x;
            y = transform.position.y;
        }
        else
        {
            pos.x = x;
            y = UnityEngine.Random.Range(4f, 6f);
        }
        pos.y = y;
        transform.position = pos;
        speed = UnityEngine.Random.Range(0f, 1.5f);
    }
    Vector3 pos;
    float speed;
}
