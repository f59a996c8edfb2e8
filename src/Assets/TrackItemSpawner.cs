/*
 * Creates scene objects for track items by id. The prefab for each id is loaded from Resources
 * once and cached, then instantiated. Trigger items and the fly camera are then wired to the race
 * logic or to the car. The owner sets RaceTriggersObject and CarTransform: trigger callbacks read
 * RaceTriggersObject only when they fire, while CarTransform is read at spawn time.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackItemSpawner
{
     public RaceTriggers RaceTriggersObject;

    public Transform CarTransform;

	/// <summary>
	/// Maps each item id to its loaded asset; BufferedLoader fills it lazily.
	/// </summary>
	Dictionary<uint, Object> _itemResources;

	public TrackItemSpawner()
	{
		_itemResources = new Dictionary<uint, Object>();
	}

	public Object BufferedLoader(uint itemID)
	{
		// Loads an id only on its first request. Ids outside 0 to 10 return null and add no entry.
		if (!_itemResources.ContainsKey(itemID))
		{
			switch (itemID)
			{
				case 0: _itemResources.Add(itemID, Resources.Load("ArrowsXYZ_LP")); break;
				case 1: _itemResources.Add(itemID, Resources.Load("Triggers/FinishLineTrigger")); break;
				case 2: _itemResources.Add(itemID, Resources.Load("Triggers/CheckpointTrigger")); break;
				case 3: _itemResources.Add(itemID, Resources.Load("Triggers/SetHeightTrigger")); break;
				case 4: _itemResources.Add(itemID, Resources.Load("FlyCam")); break;
				case 5: _itemResources.Add(itemID, Resources.Load("RoadBlock")); break;
                case 6: _itemResources.Add(itemID, Resources.Load("RoadSign")); break;
                case 7: _itemResources.Add(itemID, Resources.Load("StreetCone")); break;
                case 8: _itemResources.Add(itemID, Resources.Load("GoldenWall")); break;
                case 9: _itemResources.Add(itemID, Resources.Load("SpiceWall")); break;
                case 10: _itemResources.Add(itemID, Resources.Load("WitchWall")); break;

                default: return null;
			}
		}

		return _itemResources[itemID];
	}

	public GameObject SpawnItem(uint itemID)
	{
		GameObject go = GameObject.Instantiate(BufferedLoader(itemID)) as GameObject;
        CollisionOnce collisionOnceComponent = null;

		// Ids 1 to 3 expect a CollisionOnce component on the prefab, and id 4 expects a FlyCam.
		// OnCarEnter is replaced with a fresh UnityEvent, so any listeners already on it are
		// dropped before the one race callback is added.
		switch (itemID)
		{
			case 0: break; // are visible only in scene, not needed for release
			case 1:
                collisionOnceComponent = go.GetComponent<CollisionOnce>();
				collisionOnceComponent.OnCarEnter = new UnityEngine.Events.UnityEvent();
				collisionOnceComponent.OnCarEnter.AddListener(() => RaceTriggersObject.OnCarAtFinishLine());
                break;
            case 2:
                collisionOnceComponent = go.GetComponent<CollisionOnce>();
                collisionOnceComponent.OnCarEnter = new UnityEngine.Events.UnityEvent();
                // The checkpoint and height handlers receive the captured component itself, so
                // they can tell which trigger was hit.
                collisionOnceComponent.OnCarEnter.AddListener(() => RaceTriggersObject.OnCarAtResetCheckpoint(collisionOnceComponent));
                break;
            case 3:
                collisionOnceComponent = go.GetComponent<CollisionOnce>();
                collisionOnceComponent.OnCarEnter = new UnityEngine.Events.UnityEvent();
                collisionOnceComponent.OnCarEnter.AddListener(() => RaceTriggersObject.OnCarAtSetHeight(collisionOnceComponent));
                break;
            case 4:
                // The camera takes the car transform held at this moment; changing CarTransform
                // later does not affect it.
                FlyCam flyCamComponent = go.GetComponent<FlyCam>();
                flyCamComponent.CarObject = CarTransform;
                break;
            case 5: break; // has no script
            case 6: break; // has no script
            case 7: break; // has no script
            case 8: break; // has no script
            case 9: break; // has no script
            case 10: break; // has no script			
            default: return null;
        }
        return go;
	}
}
