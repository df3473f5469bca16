/*
 * Resets its Rigidbody2D velocity to one unit per second rightward every frame, overriding any
 * physics change.
 */
using UnityEngine;

public class FlappyScrollObject : MonoBehaviour
{
    public Rigidbody2D rigid;

    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();

    }

    void Update()
    {
        rigid.velocity = new Vector2(1,0);
    }
}
