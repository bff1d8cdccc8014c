/*
 * Preloads 30 coin and 5 gas pickups from Resources as inactive objects, and returns an inactive
 * one on request. The caller activates it, for example through Item.ResetItem, and the item
 * deactivates itself after collection, which makes it available again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolMy : MonoBehaviour
{

    List<GameObject> coins;
    List<GameObject> gas;

    void Start()
    {
        coins = new List<GameObject>();
        gas = new List<GameObject>();

        for (int i = 0; i < 30; i++)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("coin"), new Vector3(0, 0, 0), new Quaternion());
            go.SetActive(false);
            coins.Add(go);
        }
        
        for (int i = 0; i < 5; i++)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("gas"), new Vector3(0, 0, 0), new Quaternion());
            go.SetActive(false);
            gas.Add(go);
        }
    }

    /// <summary>
    /// Start must have run first, because the lists are created there.
    /// </summary>
    public GameObject GetItemCoin()
    {
        foreach (GameObject go in coins)
        {
            if (!go.activeSelf)
            {
                return go;
            }
        }

        // Returns null when all 30 coins are active; callers must handle that case.
        return null;
    }

    public GameObject GetItemGas()
    {
        foreach (GameObject go in gas)
        {
            if (!go.activeSelf)
            {
                return go;
            }
        }

        return null;
    }

}
