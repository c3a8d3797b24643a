using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools copies of the listed prefabs by their object name. A spawned copy is an active one; a
/// despawned copy is inactive, parented back under this manager and reused by the next spawn of
/// that name.
/// </summary>
public class MWPoolManager : MonoBehaviour {

	private static MWPoolManager instance;

	/// <summary>
	/// One pooled copy and the prefab name it was made from. spawnCount grows on each spawn and
	/// despawn, so a timed despawn only takes back the spawn that started it.
	/// </summary>
	private class PoolItem {
		public string name;
		public Transform transform;
		public int spawnCount;
	}

	[SerializeField]
	List<Transform> listPrefab = new List<Transform>();

	private Transform trPool;

	private Dictionary<string,Transform> dicPrefab = new Dictionary<string, Transform>();

	private List<PoolItem> listPoolItem = new List<PoolItem>();

	// -------------------------------------------------------------------------------------------
	#region - Static Func -
	/// <summary>
	/// A null parent keeps the copy under the pool manager. A despawnTime above 0 despawns it
	/// after that many seconds. An unknown name logs an error and returns null.
	/// </summary>
	public static Transform Spawn ( string name , Transform parent = null , float despawnTime = -1f ) {
		return instance.SpawnItem( name , parent , despawnTime );
	}

	public static void DeSpawn ( Transform tr ) {
		instance.DeSpawnTransform( tr );
	}

	public static void DespawnAll () {
		instance.DeSpawnAllItem();
	}

	/// <summary>
	/// True only for an active pooled copy; null, destroyed or foreign objects give false.
	/// </summary>
	public static bool CheckSpawned ( Transform tr ) {
		if( tr == null ) {
			return false;
		}

		PoolItem item = instance.FindItem( tr );
		return item != null && tr.gameObject.activeSelf;
	}
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - Main Func -
	private void Init () {
		trPool = gameObject.transform;

		dicPrefab.Clear();
		foreach( Transform prefab in listPrefab ) {
			if( prefab == null ) {
				continue;
			}

			if( dicPrefab.ContainsKey( prefab.gameObject.name ) ) {
				MWLog.LogError( "MWPoolManager - duplicate prefab :: " + prefab.gameObject.name );
				continue;
			}

			dicPrefab.Add( prefab.gameObject.name , prefab );
		}
	}

	private Transform SpawnItem ( string name , Transform parent , float despawnTime ) {
		Transform prefab = null;
		if( name == null || !dicPrefab.TryGetValue( name , out prefab ) || prefab == null ) {
			MWLog.LogError( "MWPoolManager - unknown prefab :: " + name );
			return null;
		}

		PoolItem item = GetFreeItem( name );
		if( item == null ) {
			item = new PoolItem();
			item.name = name;
			item.transform = Instantiate( prefab );
			item.transform.gameObject.name = name;
			listPoolItem.Add( item );
		}

		// Local values as on the prefab, so a reused copy starts like a new one under its parent.
		Transform tr = item.transform;
		tr.SetParent( parent != null ? parent : trPool , false );
		tr.localPosition = prefab.localPosition;
		tr.localRotation = prefab.localRotation;
		tr.localScale = prefab.localScale;

		item.spawnCount++;
		tr.gameObject.SetActive( true );

		if( despawnTime > 0f ) {
			StartCoroutine( DeSpawnTimer( item , item.spawnCount , despawnTime ) );
		}

		return tr;
	}

	private void DeSpawnTransform ( Transform tr ) {
		if( tr == null ) {
			return;
		}

		PoolItem item = FindItem( tr );
		if( item == null ) {
			MWLog.LogError( "MWPoolManager - not a pooled object :: " + tr.gameObject.name );
			return;
		}

		DeSpawnItem( item );
	}

	private void DeSpawnItem ( PoolItem item ) {
		item.spawnCount++;
		item.transform.gameObject.SetActive( false );
		item.transform.SetParent( trPool , false );
	}

	private void DeSpawnAllItem () {
		RemoveDestroyedItem();

		foreach( PoolItem item in listPoolItem ) {
			DeSpawnItem( item );
		}
	}

	/// <summary>
	/// Copies left under a scene object are destroyed with that scene; they leave the pool here.
	/// </summary>
	private void RemoveDestroyedItem () {
		listPoolItem.RemoveAll( ( PoolItem item ) => item.transform == null );
	}

	private PoolItem GetFreeItem ( string name ) {
		RemoveDestroyedItem();

		foreach( PoolItem item in listPoolItem ) {
			if( item.name == name && !item.transform.gameObject.activeSelf ) {
				return item;
			}
		}
		return null;
	}

	private PoolItem FindItem ( Transform tr ) {
		foreach( PoolItem item in listPoolItem ) {
			if( ReferenceEquals( item.transform , tr ) ) {
				return item.transform == null ? null : item;
			}
		}
		return null;
	}

	private IEnumerator DeSpawnTimer ( PoolItem item , int spawnCount , float despawnTime ) {
		yield return new WaitForSeconds( despawnTime );

		if( item.spawnCount == spawnCount && item.transform != null ) {
			DeSpawnItem( item );
		}
	}
	#endregion

	// -------------------------------------------------------------------------------------------
	#region - UnityFunction -
	void Awake () {
		instance = this;

		Init();
	}
	#endregion

}
