/*
 * Wraps one generated floor's respawn-point container, found lazily among its children, so the
 * generator can place, count, list, clear and shuffle spawned items by group name. Placing an item
 * instantiates the prefab under a chosen point and adds a GroupComponents with the group name, and
 * every later count, lookup and clear matches on that name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class FloorsGeneratedElement : MonoBehaviour
{
	private FloorsGeneratedRespawnPoints _resp;
	/// <summary>
	/// Cached after the first lookup; Unity's null check treats a destroyed container as missing,
	/// so it is searched for again.
	/// </summary>
	private FloorsGeneratedRespawnPoints Respawn
	{
		get
		{
			if ( _resp == null )
			{
				_resp = GetComponentInChildren<FloorsGeneratedRespawnPoints>();
			}
			
			return _resp;
		}
	}
	
	public GameObject AddToRespawn( GameObject prefab, string groupName, int position = -1, bool avoidAll = false, int maxPerFloor = -1 )
	{
		// A cap of -1 turns the per-floor limit off; otherwise only this floor is counted, e.g. a
		// cap of 2 with two enemies already here returns null.
		if ( maxPerFloor != -1 && GetTotalRespawned( groupName ) >= maxPerFloor )
		{
			return null;
		}
		
		// With avoidAll the group name becomes null, so the lookups want a point with no spawned
		// item at all rather than just none of this group.
		var resPoint = position == -1
			? Respawn.GetRandomEmptyFor( avoidAll ? null : groupName )
			: Respawn.GetEmptyFor( position, avoidAll ? null : groupName );
		
		if ( !resPoint )
		{
			return null;
		}
		
		var newItem = Instantiate( prefab, resPoint.transform );
		
		var group = newItem.AddComponent<GroupComponents>();
		group.GroupName = groupName;
		
		return newItem;
	}
	
	public void ClearRespawnPoint( int position = -1 )
	{
		if ( position < 0 )
		{
			Respawn.ClearAllRespawns();
		}
		else
		{
			Respawn.ClearRespawn( position );
		}
	}
	
	public int GetTotalRespawned( string groupName )
	{
		return Respawn.GetTotalRespawned( groupName );
	}
	public List<GameObject> GetRespawned( string groupName )
	{
		return Respawn.GetRespawned( groupName );
	}

	public void ClearSpawned( string groupName )
	{
		if ( !Respawn ) return;
		
		Respawn.ClearSpawned( groupName );
	}

	public void RandomRotate()
	{
		transform.Rotate( 0, UnityEngine.Random.Range( 0, 360 ), 0 );
	}

	public void RandomSpawned()
	{
		var spawned   = Respawn.GetAllRespawned();
		var allPoints = Respawn.GetAllPoints();

		foreach ( var item in spawned )
		{
			// Picks a random point that has no GroupComponents or whose first one found belongs to
			// another group; an item with no such point stays where it is.
			var freePoint = allPoints.Where( x =>
				                   !x.GetComponentInChildren<GroupComponents>() || !x
					                   .GetComponentInChildren<GroupComponents>().GroupName
					                   .Equals( item.GetComponent<GroupComponents>().GroupName ) )
			                   .OrderBy( x => UnityEngine.Random.value ).FirstOrDefault();

			if ( !freePoint )
			{
				continue;
			}

			item.transform.parent           = freePoint.transform;
			item.transform.localPosition    = Vector3.zero;
			item.transform.localRotation    = Quaternion.identity;
		}
	}
}
