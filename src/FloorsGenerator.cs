/*
 * Builds a tower at start. Precheck first rejects a non-positive count or distance, an empty
 * prefab list or a missing parent. Then FloorCount randomly chosen floor prefabs are stacked under
 * the parent, each FloorDistance below the previous one, starting below the origin. Each floor
 * gets a random whole-degree spin (0 to 359) around the world up axis. Finally the end-game
 * trigger is placed one more step below the last floor.
 */
using System;
using System.Linq;
using UnityEngine;

[Obsolete]
public class FloorsGenerator : MonoBehaviour
{
    //! Generates a tower of floors
    //! according to size floor
    //! and floor amount.

    public GameObject[] FloorPrefabs;
    public GameObject EndGameTrigger;
    public Transform FloorGroupObject;

    public int FloorCount;
    public int FloorDistance;

    System.Random _rnd = new System.Random();

    void Precheck()
    {
        if (FloorCount <= 0)
        {
            throw new ArgumentException("Floor count can't be empty");
        }

        if (FloorDistance <= 0)
        {
            throw new ArgumentException("Floor distance can't be empty");
        }

        if (FloorPrefabs.Length == 0)
        {
            throw new ArgumentException("Floor prefabs can't be empty");
        }

        if (FloorGroupObject == null)
        {
            throw new ArgumentException("Floor group object can't be empty");
        }
    }

    private void Start()
    {
        //проверки перед работой скрипта
        Precheck();

        Vector3 lastPos = Vector3.zero;

        for (int i = 0; i < FloorCount; ++i)
        {
            // With FloorDistance 5 and FloorCount 3, floors sit at y -5, -10 and -15, and the
            // trigger at -20.
            lastPos += Vector3.down * FloorDistance;

            // Ordering by a fresh random key and taking the first element picks one prefab at
            // random for each floor.
            var currentFloor = Instantiate(
                FloorPrefabs.OrderBy(x => _rnd.Next()).First(),
                FloorGroupObject);

            currentFloor.transform.position = lastPos;

            currentFloor.transform.Rotate(Vector3.up * _rnd.Next(360), Space.World);
        }

        //trigger установки на землю
        lastPos += Vector3.down * FloorDistance;

        var endGameTrigger = Instantiate(EndGameTrigger, FloorGroupObject);
        endGameTrigger.transform.position = lastPos;
    }
}
