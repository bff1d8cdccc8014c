/*
 * Lays copies of a prefab end to end along x, objDefaultWidth apart starting from 0, and keeps
 * only the newest few alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestTerrainManager : MonoBehaviour {

	public GameObject prefabToPlace;
	public GameObject watchForObject;
	private Transform lastPlacedObject;
	private float nextPlacedX;
	public float objDefaultWidth = 100f;
	private Camera gameCamera;
	private List<GameObject> allObjects;

	// Use this for initialization
	void Start () {
		allObjects = new List<GameObject>();
		gameCamera = Camera.main;
		placeObject ();
	}
	
	// Update is called once per frame
	void Update () {
		// Places the next piece once the watched object is half a camera view width from it: size
		// 5 and aspect 1.6 trigger past nextPlacedX - 8.
		if (watchForObject.transform.position.x > nextPlacedX - gameCamera.orthographicSize * gameCamera.aspect)
		{
			placeObject();
		}

		// At most one piece is destroyed per frame, oldest first.
		if (allObjects.Count > 4)
		{
			GameObject currentObject = allObjects[0];
			Destroy(currentObject);
			allObjects.RemoveAt(0);
		}
	}

	void placeObject ()
	{
		GameObject clone = Instantiate(prefabToPlace) as GameObject;

		clone.transform.localPosition = new Vector3 (nextPlacedX, 0.0f, 0.0f);
		nextPlacedX += objDefaultWidth;

		allObjects.Add (clone);
	}
}
