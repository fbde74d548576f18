/*
 * Half a second after start, matches the previous scene name against configured fragments and
 * checks for a transition from level select into an in-game load.
 */
using UnityEngine;
using System;

public class LoadAD : MonoBehaviour
{
    public string[] loadAdSceneNames;
    

    // Use this for initialization
    void Start()
    {

        // The method is looked up by its name string, so renaming LoadAd breaks this call.
        Invoke("LoadAd", 0.5f);
    }

    void LoadAd()
    {
       
        for (int i = 0; i < loadAdSceneNames.Length; i++)
        {
            // This is a substring match, so an entry matching any part of the name counts, and the
            // loop stops at the first hit.
            if (ChangeScene.lastSceneName.Contains(loadAdSceneNames[i]))
            {
                
                break;
            }
        }
        
        if (ChangeScene.lastSceneName == "LevelSelect" && Loading.loadName.Contains("ingame"))
        {
         
        }
    }
    
}
