using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Testing menu: resets the car's rotation and turns on god mode.
/// </summary>
public class CheatsManager : MonoBehaviour
{
    public GameObject popup;
    public GameObject car;

    public void resetCar()
    {
        popup.SetActive(false);
        Quaternion newRotation = car.transform.rotation;
        // With x, y and z cleared and w set to 1, no rotation is left.
        newRotation.x = newRotation.y = newRotation.z = 0;
        newRotation.w = 1;
        car.transform.rotation = newRotation;
        Debug.Log("reset car");
    }


    public void godMode()
    {
        popup.SetActive(false);
        // Static flag; nothing here turns it back off.
        GameSettings.GOD_MODE = true;
        Debug.Log("god mode is on");
    }

    public void showPopup()
    {
        popup.SetActive(true);
    }
}
