/*
 * Plays the particle system while the current player's collider is inside this trigger, starting
 * it on enter and stopping it on exit; other colliders are ignored.
 */
using UnityEngine;

/// <summary>
/// Запускает эффект, когда главный герой находится внутри триггера
/// </summary>
public class ParticleOnTrigger : MonoBehaviour 
{
	public ParticleSystem Particles;

	private PlayersManager _players;

	private void Start()
	{
		this._players = FindObjectOfType<PlayersManager>();
	}

	private void OnTriggerEnter(Collider other)
	{
		// CurrentPlayer is read at each event, so a change of player is followed without caching.
		if (other.gameObject != _players.CurrentPlayer.gameObject)
		{
			return;
		}

		this.Particles.Play();
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject != _players.CurrentPlayer.gameObject)
		{
			return;
		}
		
		this.Particles.Stop();
	}
}
