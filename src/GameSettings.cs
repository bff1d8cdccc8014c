/*
 * Holds static tuning values, map prices and display texts, plus two lookups: coins per distance
 * band from a table built on first use, and an audio pitch by car type. All of them are public
 * static fields rather than constants, so any code can change them at runtime.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class GameSettings
{
    public static bool GOD_MODE = false;
    public static float MAX_SPEED_FOR_CARS = 100.0f;
    public static int MAX_RPM = 4500;
    public static int COINS_FOR_LVL = 1000;
    public static int POINTS_FOR_AIR = 300;
    public static int FLIP_POINTS = 1000;
    /// <summary>
    /// Metres per level band, and also the step between level-bonus milestones in GameManager.
    /// </summary>
    public static int DISTANCE_FOR_LVL = 500;
    /// <summary>
    /// A fuel can is spawned with the first item group past each multiple of this.
    /// </summary>
    public static int DISTANCE_FOR_GAS = 600;
    public static int COINS_FOR_UPDATE = 20000;
    /// <summary>
    /// Five prices, one for each entry of MAP_NAMES.
    /// </summary>
    public static int[] MAP_COST = new int[] { 40000, 80000, 140000, 190000, 270000 };
    public static int[] MAP_WITH_ROPE = new int[] { 1, 4 };
    public static int MAX_UPDATE_LVL = 10;
    public static string[] UPDATE_DESCRIPTION = new string[] {
												"Increase engine power helps you climb hills and make longer jumps." ,
												"Improves stability at hugh speeds and on bumps.",
												"Better traction with ground.",
												"Better traction and handling of the vehicle."
											  };
	public static string[] CAR_NAMES = new string[] {"Jeep", "Cabriolet", "Hovercraft", "Race car", "Evacuator", "Tractor", "Motobicycle", "Fire car", "Motoroller", "Extreme 4x4"  };
	public static string[] MAP_NAMES = new string[] {"Green hills", "Twilight", "Winter", "Sand", "Rocks"};
	
	public static string[] CAR_DESCRIPTIONS = new string[] {
													"Enjoy the ride with simple and good car.",
													"Ride the wind with this stylish cabriolet.",
													"This vehicle can climb to most challenged hills.",
													"Fast and good for many roads and hills.",
													"Stuck in a mud? Mighty evacuator already on it`s way!",
													"Heavy and slow, but with very good traction and torque.",
													"Arty-crafty bicycle with engine - challenge for the road.",
													"Roof is on fire? Ride on a big and powerful vehicle.",
													"Try two wheels and light weight. Who ordered pizza?" ,
													"Power, good traction and big wheels - what can be better?"
												 };
	
	public static string[] MAP_DESCRIPTIONS = new string[] {
														"Take a ride at countryside with a lot of hills.",
														"Drive to the moon on the mysterious twilight road.",
														"Try winter`s weather conditions with snow and ice.",
														"Sands of deserts and wastelands for true conquerors.",
														"Challenge ups and downs of long mountain road."
														};


    /// <summary>
    /// Enum member names as strings. GetPithByCarType compares type.ToString() against them, so a
    /// renamed member falls through to the default pitch.
    /// </summary>
    private static string[] trucks = new string[] { "TYPE_6", "TYPE_8", "TYPE_5", "TYPE_10" };
    private static float trucksPitch = 0.2f;
    private static string[] bikes = new string[] { "TYPE_9", "TYPE_7" };
    private static float bikesPitch = 0.4f;
    private static string[] passenger = new string[] { "TYPE_1", "TYPE_2", "TYPE_3", "TYPE_4" };
    private static float passengerPitch = 0.3f;

    /// <summary>
    /// Built on first access. GameManager draws a group's coin total between keys b and b + 1,
    /// where b is distance / DISTANCE_FOR_LVL.
    /// </summary>
    private static Dictionary<int, int> CoinsPerLvl
    {
        get
        {
            if (GameSettings.coinsPerLvl == null)
            {
                GameSettings.coinsPerLvl = new Dictionary<int, int>();
                GameSettings.coinsPerLvl.Add(0, 50);
                GameSettings.coinsPerLvl.Add(1, 200);
                GameSettings.coinsPerLvl.Add(2, 300);
                GameSettings.coinsPerLvl.Add(3, 500);
                GameSettings.coinsPerLvl.Add(4, 650);
                GameSettings.coinsPerLvl.Add(5, 700);
                GameSettings.coinsPerLvl.Add(6, 850);
            }

            return GameSettings.coinsPerLvl;
        }
    }
    private static Dictionary<int, int> coinsPerLvl;

    /// <summary>
    /// Levels at or past the table size return the last entry, so 7 and above give 850. A negative
    /// level is not a key, so TryGetValue leaves 0.
    /// </summary>
    public static int GetCoinsByLvl(int lvl)
    {
        if (lvl >= GameSettings.CoinsPerLvl.Count)
        {
            int val;
            GameSettings.CoinsPerLvl.TryGetValue(GameSettings.CoinsPerLvl.Count - 1, out val);
            return val;
        }

        int cnt;
        GameSettings.CoinsPerLvl.TryGetValue(lvl, out cnt);
        return cnt;
    }

    /// <summary>
    /// Checks the groups in the order trucks, passenger, bikes; a type in none of them gets 5.
    /// </summary>
    public static float GetPithByCarType(CarConfig.Type type)
    {
        String s = type.ToString();
        foreach(var item in GameSettings.trucks)
        {
            if(s == item)
            {
                return GameSettings.trucksPitch;
            }
        }
        foreach(var item in GameSettings.passenger)
        {
            if(s == item)
            {
                return GameSettings.passengerPitch;
            }
        }
        foreach(var item in GameSettings.bikes)
        {
            if(s == item)
            {
                return GameSettings.bikesPitch;
            }
        }
        return 5f;
    }

}
