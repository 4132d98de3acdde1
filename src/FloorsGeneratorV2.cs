/*
 * Builds a level in edit mode as a stack of floors instantiated under this object: a start floor,
 * a shuffled run of weighted floor prefabs and an end floor, each given a FloorsGeneratedElement.
 * Items are then scattered over the middle floors through each floor's element and respawn points,
 * grouped by name ("coin", "star", "enemy", "enemy2"), and counts are read back the same way.
 * FloorsList caches the middle floors and is rebuilt from the hierarchy whenever it is null or
 * empty, so the calls that place or count items depend on floors already existing. The required
 * FloorsGroup is told to refresh its view after the floors change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

[ExecuteInEditMode]
[RequireComponent( typeof(FloorsGroup) )]
public class FloorsGeneratorV2 : MonoBehaviour
{
    public int FloorsTotalCount;
    public int FloorsRotablesCount;
    public int EnemiesCount;
    public int Enemies2Count;
    public int CoinsCount;
    public int CoinsAmount;

    public bool AvoidAllRespawned;

	/// <summary>
	/// -1 leaves these enemies uncapped per floor; the value goes to AddToRespawn as maxPerFloor.
	/// </summary>
	public int EnemiesPerFloor  = -1;
	public int Enemies2PerFloor = -1;

    public GameObject   PrefabStartFloor;
    public GameObject   PrefabEndFloor;
    public GameObject   PrefabStar;
    public GameObject   PrefabEnemy;
    public GameObject   PrefabEnemy2;
    public GameObject   PrefabCoins;
    public FloorItem[]  FloorsPrefabs;

	private FloorsGroup _group;

	private FloorsGroup Group
	{
		get
		{
			if ( !_group ) _group = GetComponent<FloorsGroup>();
			return _group;
		}
	}

	private List<GameObject> _floorsList;

	private List<GameObject> FloorsList
	{
		get
		{
			// Drops the first and last generated element, which AddFloors creates as the start and
			// end floors; for example, 7 elements give 5 middle floors.
			if ( _floorsList == null || _floorsList.Count == 0 )
			{
				_floorsList = transform.GetChilds<FloorsGeneratedElement>()
					.Select( x => x.gameObject ).Skip( 1 ).Reverse().Skip( 1 ).Reverse().ToList();
			}

			return _floorsList;
		}
		set { _floorsList = value; }
	}

	public void FloorsClearFromMenu()
	{
		FloorsClear();
		Group.UpdateView();
	}

	private void FloorsClear()
	{
		Debug.Log( "clear floors" );
		// Floors are collected before any are destroyed so the transform doesn't change while it
		// is enumerated; children without a FloorsGeneratedElement are kept.
		var items = new List<GameObject>();
		foreach( Transform floor in transform )
		{
			if ( floor.GetComponent<FloorsGeneratedElement>() )
			{
				items.Add( floor.gameObject );
			}
		}

		foreach( var item in items )
		{
			DestroyImmediate( item );
		}
	}

	public void GenerateAll()
	{
		// Order matters here: coins go in before the three stars and the enemies, so the later
		// passes find those points already taken.
		FloorsClear();

		AddFloors();
		AddRotables( FloorsRotablesCount, 2, 5 );
		AddCoins( CoinsCount, CoinsAmount );
		AddPrefabs( 3, PrefabStar, "star", AvoidAllRespawned );
		AddPrefabs( EnemiesCount, PrefabEnemy, "enemy", AvoidAllRespawned, EnemiesPerFloor );
		AddPrefabs( Enemies2Count, PrefabEnemy2, "enemy2", AvoidAllRespawned, Enemies2PerFloor );
	}

	public List<GameObject> GetRespawned( string groupName )
	{
		var list = new List<GameObject>();
		foreach ( var floor in FloorsList )
		{
			list.AddRange( floor.GetComponent<FloorsGeneratedElement>().GetRespawned( groupName ) );
		}
		
		return list;
	}
	
	public int GetTotalRespawned( string groupName )
	{
		var count = 0;
		foreach ( var floor in FloorsList )
		{
			count += floor.GetComponent<FloorsGeneratedElement>().GetTotalRespawned( groupName );
		}
		
		return count;
	}
	
	public string GetInfo()
	{
		// Forces FloorsList to be rebuilt from the current hierarchy, so the report reflects
		// floors that were edited by hand.
		_floorsList = null;
		
		var list = new List<string>();
		list.Add( string.Format( "Rotables: {0} fl.", FloorsList.Count( x => x.GetComponent<FloorAutoRotate>() ) ) );
		list.Add( string.Format( "Stars: {0} pcs", GetTotalRespawned( "star" ) ) );
		list.Add( string.Format( "Coins: {0} pcs, {1} value", GetTotalRespawned( "coin" ),
		                         GetRespawned( "coin" ).Sum( go => go.GetComponentInChildren<CollectItemCoins>().Amount ) ) );
		list.Add( string.Format( "Enemies: {0} pcs", GetTotalRespawned( "enemy" ) ) );
		list.Add( string.Format( "Enemies 2: {0} pcs", GetTotalRespawned( "enemy2" ) ) );
		
		return string.Join( "\n", list.ToArray() );
	}

	public void AddFloors()
	{
		float intensiveTotal = 0f;
		foreach( var x in FloorsPrefabs.Where( x => x.Intensive > 0 ) )
		{
			intensiveTotal += x.Intensive;
		}

		// Each weighted prefab gets floor(k × weight) copies, e.g. 10 floors with weights 1 and 2
		// give k ≈ 3.33 and 3 + 6 = 9 floors, so rounding can produce fewer than FloorsTotalCount.
		float k = FloorsTotalCount / intensiveTotal;

		var totalList = new List<GameObject>();
		foreach( var floorItem in FloorsPrefabs.Where( x => x.Intensive > 0 ) )
		{
			for( int i = 0; i < Math.Floor( k * floorItem.Intensive ); i++ )
			{
				totalList.Add( floorItem.Element );
			}
		}
		
		// Ordering by a random key shuffles the floor sequence.
		totalList = totalList.OrderBy( x => Random.value ).ToList();
		
		var floorStart = AddFloor( PrefabStartFloor );
		floorStart.transform.Rotate( 0, Random.Range( 0, 360 ), 0 );

		FloorsList = new List<GameObject>();
		foreach( var floor in totalList )
		{
			FloorsList.Add( AddFloor( floor ) );
		}
		
		FloorsRandomRotate();

		var floorEnd = AddFloor( PrefabEndFloor );
		// The end floor copies the rotation of the last middle floor; Last needs at least one
		// middle floor to exist.
		floorEnd.transform.localRotation = FloorsList.Last().transform.localRotation;
		
		Group.UpdateView();
	}
	
	public void FloorsRandomRotate()
	{
		foreach( var floor in FloorsList )
		{
			floor.transform.Rotate( 0, Random.Range( 0, 360 ), 0 );
		}		
	}
	
	private GameObject AddFloor( GameObject element )
	{
		var floor = Instantiate( element, transform );
		floor.AddComponent<FloorsGeneratedElement>();
		return floor;
	}

	public void AddCoins( int count, int amountTotal, int step = 10 )
	{
		var amounts = new int[ count ];
		// Splits the total into step-sized chunks given to random coins, e.g. 3 coins, a total of
		// 35 and a step of 10 give three chunks of 10 and drop the remaining 5; a coin may end up
		// with 0. The count check keeps Random.Range from running on an empty array.
		for (int i = amountTotal; i >= step && count > 0; i -= step)
		{
			amounts[ UnityEngine.Random.Range( 0, count ) ] += step;
		}
		
		int attempts = 0;
		// A failed placement retries the same coin on another random floor, but total tries are
		// capped at the coin count plus 20, so some coins may stay unplaced.
		for ( int i = 0; i < amounts.Length && attempts++ < amounts.Length + 20; i++ )
		{
			var floor = FloorsList[ Random.Range( 0, FloorsList.Count ) ];
			if ( !AddCoin( floor, amounts[ i ] ) ) i--;
		}
	}

	public bool AddCoin( GameObject floor, int amount, int position = -1 )
	{
		// Coins use neither a per-floor cap nor avoidAll, so they only avoid points that already
		// hold a coin.
		var prefabItem = floor.GetComponent<FloorsGeneratedElement>().AddToRespawn( PrefabCoins, "coin", position );
		
		if ( !prefabItem )
		{
			return false;
		}
		
		prefabItem.GetComponentInChildren<CollectItemCoins>().Amount = amount;

		return true;
	}

	public void UpdateCoins()
	{
		// Searches the whole scene, not just this generator's floors, and expects each coin
		// component to sit one level below the grouped object whose parent is the respawn point.
		var coins = FindObjectsOfType<CollectItemCoins>().ToArray();
		foreach ( var coin in coins )
		{
			var coinNew = Instantiate( PrefabCoins, coin.transform.parent.parent );
			var autem   = coinNew.GetComponentInChildren<CollectItemCoins>();
			autem.Amount = coin.Amount;
			
			var group = coinNew.AddComponent<GroupComponents>();
			group.GroupName = "coin";
			
			DestroyImmediate( coin.transform.parent.gameObject );
		}
	}

	public void ClearCoins()
	{
		foreach( var floor in FloorsList )
		{
			floor.GetComponent<FloorsGeneratedElement>().ClearSpawned( "coin" );
		}
	}

	public void AddPrefabs( int count, GameObject prefab, string groupName, bool avoidAll = true, int maxPerFloor = -1, Action<GameObject> apply = null, float floorTopPrc = 0f, float floorBottomPrc = 1f )
	{
		int attempts = 0;
		// A failed placement is retried by undoing the increment, with all tries capped at count
		// plus 50.
		for ( int i = 0; i < count && attempts++ < count + 50; i++ )
		{
			// The percentages narrow the floor range, and Random.Range excludes the upper index,
			// e.g. 10 floors with 0.2 and 0.5 pick floors 2 to 4.
			var  floorTopIndex    = Mathf.FloorToInt( FloorsList.Count * floorTopPrc );
			var  floorBottomIndex = Mathf.CeilToInt( FloorsList.Count * floorBottomPrc );
			var  floor            = FloorsList[ Random.Range( floorTopIndex, floorBottomIndex ) ];
			var  prefeb           = AddPrefab( floor, prefab, groupName, -1, avoidAll, maxPerFloor );

			if ( !prefeb )
			{
				i -= 1;
			}
			else
			{
				if ( apply != null )
				{
					apply( prefeb );
				}
			}
		}
	}
	
	public void UpdatePrefabs( string group, GameObject prefab )
	{
		// Replaces every object in the scene tagged with this group by a new prefab instance under
		// the same parent, and tags the new instance again.
		var deprecated = FindObjectsOfType<GroupComponents>().Where( x => x.GroupName.Equals( group ) ).ToArray();

		foreach( var d in deprecated )
		{
			var item      = Instantiate( prefab, d.transform.parent );
			item.AddComponent<GroupComponents>().GroupName = group;
			DestroyImmediate( d.gameObject );
		}
	}
	
	public GameObject AddPrefab( GameObject floor, GameObject prefab, string groupName, int position = -1, bool avoidAll = true, int maxPerFloor = -1  )
	{
		var item  = floor.GetComponent<FloorsGeneratedElement>().AddToRespawn( prefab, groupName, position, avoidAll, maxPerFloor);

		return item;
	}
	
	public void ClearPrefabs( string groupName )
	{
		foreach( var floor in FloorsList )
		{
			floor.GetComponent<FloorsGeneratedElement>().ClearSpawned( groupName );
		}
	}

	public void AddRotables( int count, float minSpeed = 2, float maxSpeed = 5 )
	{
		// Clamped so no more rotators are asked for than there are middle floors; each pass picks
		// a random floor that still has none.
		if ( FloorsList.Count < count ) count = FloorsList.Count;
		for( int rotable = 0; rotable < count; rotable++ )
		{
			var floor = FloorsList.Where( item => !item.GetComponent<FloorAutoRotate>() )
			                      .OrderBy( x => UnityEngine.Random.value ).FirstOrDefault();
			if ( !floor )
			{
				Debug.LogWarning( "Can't add rotable floor, 'cause no floors for this") ;
				break;
			}

			var rotate = floor.AddComponent<FloorAutoRotate>();
			rotate.Direction = UnityEngine.Random.Range( 0, 2 ) == 0 ? RotateDirectionEnum.Clockwise : RotateDirectionEnum.CounterClockwise;
			rotate.Speed     = UnityEngine.Random.Range( minSpeed, maxSpeed );
		}
	}

	public void ClearRotables()
	{
		foreach( var floor in FloorsList )
		{
			var floor_rotate = floor.GetComponent<FloorAutoRotate>();
			if ( floor_rotate )
			{
				// Passing true lets DestroyImmediate remove the component even when it belongs to
				// an asset.
				DestroyImmediate( floor_rotate, true );
			}
		}
	}

	[Serializable]
	public class FloorItem
	{
		public GameObject Element;
		/// <summary>
		/// Relative weight used by AddFloors; entries at 0 or below are left out of the level.
		/// </summary>
		public float      Intensive = 1;
	}
}
