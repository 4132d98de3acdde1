/*
 * Treats each direct child of this object as a respawn point, indexed in hierarchy order, and
 * answers which points are free, picks free points at random, and counts, lists or destroys items
 * below them by the group name on their GroupComponents. A point counts as free either because it
 * has no children at all or because nothing of a given group sits beneath it. Each query rebuilds
 * the point list from the live hierarchy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FloorsGeneratedRespawnPoints : MonoBehaviour
{
	public List<GameObject> GetAllPoints()
	{
		var items = new List<GameObject>();
		foreach( Transform point in transform )
		{
			items.Add( point.gameObject );
		}
		
		return items;
	}
	
	private List<GameObject> GetEmptyPoints()
	{
		return GetAllPoints().Where( x => x.transform.childCount == 0 ).ToList();
	}

	private List<GameObject> GetEmptyPointsFor( string groupName )
	{
		return GetAllPoints().Where(
			x => !x.GetChilds<GroupComponents>().Any( y => y.GroupName.Equals( groupName ) ) ).ToList();
	}

	public GameObject GetRandomEmpty()
	{
		var empties = GetEmptyPoints();

		if ( !empties.Any() )
		{
			return null;
		}

		// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
		// Count-1.
		return empties[ Random.Range( 0, empties.Count ) ];
	}
	
	public GameObject GetRandomEmptyFor( string groupName )
	{
		var empties = string.IsNullOrEmpty( groupName ) ? GetEmptyPoints() : GetEmptyPointsFor( groupName );
		if ( !empties.Any() )
		{
			return null;
		}
		
		return empties[ Random.Range( 0, empties.Count ) ];
	}
	
	public GameObject GetEmptyFor( int position, string groupName )
	{
		var point = this[position];

		if ( !point )
		{
			return null;
		}

		// A null or empty group name needs a point with no GroupComponents; otherwise only the
		// first one found is compared, so a point holding a coin still passes a request for an
		// enemy.
		var group = point.GetComponentInChildren<GroupComponents>();
		if ( group != null )
		{
			if ( string.IsNullOrEmpty( groupName ) )
			{
				return null;
			}

			if ( group.GroupName.Equals( groupName ) )
			{
				return null;
			}
		}
		
		return point;
	}

	public GameObject this[ int position ]
	{
		get
		{
			var points = GetAllPoints();
			// An index at or past the point count logs a warning and gives null, which GetEmptyFor
			// passes on.
			if ( position >= points.Count )
			{
				Debug.LogWarning( "can't find position: " + position + " of " + points.Count );
				return null;
			}

			return points[ position ];
		}
	}

	public void ClearAllRespawns()
	{
		// ClearRespawn removes only the items under a point, not the point itself, so the child
		// count stays fixed during this loop.
		for ( int i = 0; i < transform.childCount; i++ )
		{
			ClearRespawn( i );
		}
	}
	
	public void ClearRespawn( int position )
	{
		var points = GetAllPoints();
		
		if ( !points.Any() )
		{
			return;
		}

		if ( points.Count <= position )
		{
			return;
		}
		
		if ( points[ position ].transform.childCount <= 0 )
		{
			return;
		}

		// Children are copied out first because destroying them while enumerating the transform
		// would change the collection being walked.
		var items = new List<GameObject>();
		foreach( Transform model in points[ position ].transform )
		{
			items.Add(model.gameObject);
		}
		
		foreach( var item in items )
		{
			DestroyImmediate(item);
		}
	}

	public void ClearSpawned( string groupName )
	{
		var points = GetAllPoints();
		foreach ( var point in points )
		{
			var groups = point.GetChilds<GroupComponents>().Where( group => group.GroupName.Equals( groupName ) ).ToList();
			foreach ( var group in groups )
			{
				DestroyImmediate( group.gameObject );
			}
		}
	}

	public int GetTotalRespawned( string groupName )
	{
		var points = GetAllPoints();
		
		return points.Sum( point => point.GetChilds<GroupComponents>().Count( group => group.GroupName.Equals( groupName ) ) );
	}
	
	public List<GameObject> GetRespawned( string groupName )
	{
		var points = GetAllPoints();

		return points
			.SelectMany( point => point.GetChilds<GroupComponents>()
				.Where( group => group.GroupName.Equals( groupName ) ).Select( x => x.gameObject ) ).ToList();
	}
	
	public List<GameObject> GetAllRespawned()
	{
		var points = GetAllPoints();

		return points.SelectMany( point => point.GetChilds<GroupComponents>().Select( x => x.gameObject ) ).ToList();
	}
}
