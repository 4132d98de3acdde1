/*
 * In Awake, activates only the hero whose index PlayerService holds and deactivates the rest, then
 * exposes that hero, its sphere-collider bounds and its super-jump state.
 */
using UnityEngine;

public class PlayersManager : MonoBehaviour
{
	public AbstractPlayerComponent[] Players;

	private int _activePlayerIndex;

	void Awake()
	{
		// HeroCurrentIndex must be a valid index into Players.
		_activePlayerIndex = PlayerService.Instance.HeroCurrentIndex;

		foreach (AbstractPlayerComponent item in Players) 
			item.gameObject.SetActive (false);

		CurrentPlayer.gameObject.SetActive (true);
	}

	public AbstractPlayerComponent CurrentPlayer
	{
		get { return Players [_activePlayerIndex]; }
	}

	public Bounds PlayerBounds 
	{
		get { return CurrentPlayer.GetComponent<SphereCollider>().bounds; }
	}

	public bool IsOnSuperJump
	{
		get { return CurrentPlayer.IsOnSuperJump; }
	}
}
