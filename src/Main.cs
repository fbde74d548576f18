/*
 * A lazily created singleton that survives scene loads, loads the "gde_data" game data in Awake
 * and serves it as a raw dictionary, keys per schema, typed records, a level record and the user
 * record. Its Update also spawns one ExitGame prompt on Escape, except in the Loading scene and
 * scenes whose name contains "ingame".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameDataEditor;
using DG.Tweening;
using System.Linq;

public class Main : MonoBehaviour {
    static Main mainSington;

    public GDELevelDataData level;
    public GDEUserDataData data;

    void Awake()
    {
        GDEDataManager.Init("gde_data");
    }

    public Dictionary<string, object> GetGameDate()
    {
        return GDEDataManager.DataDictionary;
    }

    public List<string> GetKeysBySchema(string schemaName)
    {
        List<string> keys;
        GDEDataManager.GetAllDataKeysBySchema(schemaName, out keys);
        return keys;
    }

    /// <summary>
    /// Each key of the schema is looked up in turn, so the result follows the order returned by
    /// GetAllDataKeysBySchema.
    /// </summary>
    public List<T> GetAllItems<T>(string schemaName) where T : IGDEData,new()
    {
        List<T> items = new List<T>();
        List<string> keys = GetKeysBySchema(schemaName);
        for (int i = 0; i < keys.Count; i++)
        {
            T item;
            GetGameDate().TryGetCustom(keys[i],out item);
            items.Add(item);
        }
        return items;
    }

    public GDELevelDataData GetNowLevelData(int levelIndex)
    {
        // Level records are keyed "level" plus the index, such as "level3". The result is also
        // stored in the public level field.
        GetGameDate().TryGetCustom<GDELevelDataData>("level" + levelIndex, out level);
        return level;
    }

    public GDEUserDataData GetUserData()
    {
        GetGameDate().TryGetCustom<GDEUserDataData>("UserData",out data);
        return data;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.loadedLevelName == "Loading" || Application.loadedLevelName.Contains("ingame"))
            {
                return;
            }
               
            // Finding the prompt by name keeps a repeated Escape press from spawning a second
            // prompt while one already exists.
            if (GameObject.Find("ExitGame") == null)
            {
                (Instantiate(Resources.Load("ExitGame")) as GameObject).name = "ExitGame";
            }
        }
    }

    /// <summary>
    /// The first call creates a GameObject named "Main", keeps it across scene loads and adds this
    /// component. Unity runs Awake during AddComponent, so the data is initialised before the
    /// instance is returned.
    /// </summary>
    public static Main Sington()
    {
        if (mainSington == null)
        {
            GameObject main = new GameObject();
            main.name = "Main";
            DontDestroyOnLoad(main);
            mainSington = main.AddComponent<Main>();
            return mainSington;
        }
        else
            return mainSington;
    }
}
