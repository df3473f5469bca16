/*
 * Sets the object's Rigidbody2D to a fixed velocity once, at Start; the default is 8 units per
 * second to the left.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour
{
    public Vector2 velocity=new Vector2(-8,0);

    void Start()
    {
        GetComponent<Rigidbody2D>().velocity = velocity;
    }
    public Vector2 getVelocity() {return velocity;}
    public void setVelocity(Vector2 newVec) {velocity = newVec;}
}
