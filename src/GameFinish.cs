/*
 * Ends the game through GameManager when a Player-tagged collider enters.
 */
using UnityEngine;

public class GameFinish : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            GameManager.game.GameFinish();
        }
    }
}
