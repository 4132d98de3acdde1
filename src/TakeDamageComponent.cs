/*
 * Kills the hero at once when the manager's current player object enters this trigger; other
 * colliders are ignored.
 */
using UnityEngine;

public class TakeDamageComponent : MonoBehaviour
{
    PlayersManager _players;

    void Start()
    {
        _players = FindObjectOfType<PlayersManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == _players.CurrentPlayer.gameObject)
        {
            FindObjectOfType<LevelSceneController>().KillHeroNow();
        }
    }
}
