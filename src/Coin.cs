/*
 * Adds 50 points to the current game score when the player enters this trigger and spawns a pickup
 * particle that is destroyed after three seconds.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private int gameCoins;

    [SerializeField]
    Transform pickUpParticle;

    void ScoreUpdate(int coins)
    {
        
        GameMaster.gm.addCurrentScore(coins);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player"){
            ScoreUpdate(50);
            Transform particle = Instantiate(pickUpParticle, transform.position, transform.rotation);
            Destroy(particle.gameObject, 3);

        }
        
    }



}
