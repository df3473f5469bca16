/*
 * Scrolls a background sprite left at one unit per second. Once it has moved a full width past the
 * origin, it jumps forward so it can tile again.
 */
using UnityEngine;

public class FlappyRepeatBackground : MonoBehaviour
{
    private Rigidbody2D groundCollider;
    private float groundHorizontalLength= 18.72f;
    private Rigidbody2D rb2d;
    private SpriteRenderer backgroundSprite;

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        rb2d.velocity = new Vector2 (-1, 0);
        backgroundSprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (transform.position.x < -groundHorizontalLength)
        {
            RepositionBackground();
        }
    }

    private void updateBackground() {
    }
    private void RepositionBackground()
    {
        // The jump is two widths: at x = -18.73 the sprite moves by 37.44 and lands at 18.71.
        Vector2 groundOffSet = new Vector2(groundHorizontalLength * 2f,0);
        transform.position = (Vector2)transform.position + groundOffSet;
    }
}
