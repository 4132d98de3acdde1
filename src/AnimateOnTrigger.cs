/*
 * Sets the bool parameter FlagName on Target's Animator to true while the current player is inside
 * this trigger, and back to false when the player leaves.
 */
using UnityEngine;

public class AnimateOnTrigger : MonoBehaviour
{
    public GameObject Target;
    public string FlagName;

    private PlayersManager _players;

    void Start()
    {
        _players = FindObjectOfType<PlayersManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        // Colliders other than the current player's object are ignored.
        if (other.gameObject != _players.CurrentPlayer.gameObject)
            return;

        Target.GetComponent<Animator>().SetBool(FlagName, true);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject != _players.CurrentPlayer.gameObject)
            return;

        Target.GetComponent<Animator>().SetBool(FlagName, false);
    }
}
