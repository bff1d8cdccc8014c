/*
 * Holds the player's persistent state as a lazily created singleton, stored as LitJson JSON under
 * one PlayerPrefs key. Levels maps level numbers to best distances, both as strings, and cars maps
 * type names to CarConfig. Get loads the state once and pushes the sound flags to AppSoundManager.
 * Callers change fields or call the Set, Unlock and Update methods, then call save to persist.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

public class GameData
{
    private static GameData instance;

    public bool sfx;
    public bool music;

    public Dictionary<string, string> levels;
    public Dictionary<string, CarConfig> cars;
    public int coins;
    public int coinsbought = 0;
    public CarConfig.Type currentCar;

    public int currentLvl;

    public static GameData Get()
    {
        if (instance == null)
        {
            instance = new GameData();
            // Load may return a new object parsed from JSON, so its result replaces the fresh
            // instance. The fresh one is kept only when reset fills it with defaults.
            instance = instance.Load();

            AppSoundManager.MuteMusic = !instance.music;
            AppSoundManager.MuteSfx = !instance.sfx;
        }
        return instance;
    }

    private GameData Load()
    {
        string save = PlayerPrefs.GetString("save_0001", null);
        Debug.Log("Load game data:" + save);
        // An empty, whitespace-only or unparseable save falls back to the defaults, and reset
        // writes them at once.
        if (save == null || save.Trim() == string.Empty)
        {
            reset();
        }
        else
        {
            try
            {
                return JsonMapper.ToObject<GameData>(save);
            }
            catch (Exception ex)
            {
                Debug.Log(ex);
                reset();
            }
        }
        return this;

    }

    private void reset()
    {
        coins = 0;
        sfx = true;
        music = true;
        currentCar = CarConfig.Type.TYPE_1;
        levels = new Dictionary<string, string>();
        cars = new Dictionary<string, CarConfig>();

        // The defaults own one car, TYPE_1, and unlock level 1 with a distance of 0.
        cars.Add(CarConfig.Type.TYPE_1.ToString(), new CarConfig(CarConfig.Type.TYPE_1));

        levels.Add("1", "0");
        currentLvl = 1;

        save();
    }


    public void save()
    {
        string save = JsonMapper.ToJson(this);
        Debug.Log("Save gamedata as:" + save);
        PlayerPrefs.SetString("save_0001", save);
    }


    public int GetDistanceForLvl(int lvl1)
    {
        string lvl = lvl1.ToString();

        foreach (KeyValuePair<string, string> i in levels)
        {
            if (i.Key == lvl)
            {
                return Convert.ToInt32(i.Value);
            }
        }
        // -1 means the level has no entry, that is, it is not unlocked.
        return -1;
    }

    /// <summary>
    /// Keeps the higher distance. With "120" stored, dist 150 stores "150" and returns true, while
    /// dist 100 returns false and changes nothing. A level with no entry is added.
    /// </summary>
    public bool SetDistanceForLvl(int lvl, int dist)
    {
        foreach (KeyValuePair<string, string> i in levels)
        {
            if (Convert.ToInt32(i.Key) == lvl)
            {
                if (Convert.ToInt32(i.Value) < dist)
                {
                    // Removing inside the loop is followed only by break, so enumeration never
                    // resumes on the changed dictionary.
                    levels.Remove(i.Key);
                }
                else
                {
                    return false;
                }
                break;
            }

        }

        levels.Add(lvl.ToString(), dist.ToString());
        return true;
    }

    public void UnlockLvl(int lvl)
    {
        // Dictionary.Add throws if the level already has an entry.
        levels.Add(lvl.ToString(), "0");
    }


    public void UnlockCar(int number)
    {
        CarConfig.Type type = (CarConfig.Type)number;
        // Add throws if this type is already owned. The key is the enum name, such as TYPE_3.
        cars.Add(type.ToString(), new CarConfig(type));

    }

    public void UpdateCar(CarConfig car)
    {
        // Removes the entry with the same car type, whatever its key, before adding the new config
        // under its type name.
        foreach (KeyValuePair<string, CarConfig> i in cars)
        {
            if (i.Value.typeofCar == car.typeofCar)
            {
                cars.Remove(i.Key);
                break;
            }

        }
        cars.Add(car.typeofCar.ToString(), car);
    }

    public CarConfig GetCarByType(CarConfig.Type type)
    {
        foreach (KeyValuePair<string, CarConfig> i in cars)
        {
            if (i.Value.typeofCar == type)
            {
                return i.Value;
            }
        }

        return null;
    }
}
