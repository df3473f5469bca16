/*
 * Removes objects that reach this object. Physical collisions remove coins, stars, mushrooms and
 * the player, while trigger contacts remove pickups such as coins, stars, mushrooms, red, green
 * and blue pills and the seven letter tags, but not the player.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D col)
    {
        
        if (col.gameObject.tag == "coin" || col.gameObject.tag == "Player" || col.gameObject.tag == "star" || col.gameObject.tag == "mushroom")
        {
        Destroy(col.gameObject);
        }
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        string tag = collision.gameObject.tag;
        if (tag == "coin" || tag == "star" || tag == "redpill" || tag == "greenpill" || tag == "bluepill" || tag == "mushroom"
            || tag == "letterG" || tag == "letterR" || tag == "letterA" || tag == "letterV" || tag == "letterI" || tag == "letterT" || tag == "letterY")
        {
            Destroy(collision.gameObject);
            
        }
        
    }
    
}
