/*
 * Runs once on entry. It stores the time since the saved QuitTime in the static ts, or zero
 * without one. It then frees unused assets and unloads any loaded scene with build index 1 to
 * levels. Finally it loads build index Level + 2, so saved level 0 opens scene 2.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelPicker : MonoBehaviour
{
    public int levels;
    public static TimeSpan ts;

    private void Start()
    {
        if(PlayerPrefs.HasKey("QuitTime"))
        {
          ts = System.DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("QuitTime"));
          Debug.Log(ts.Hours + " " +  ts.Minutes + " " + ts.Seconds + " ");  
        }
        else
        {
          ts = TimeSpan.Zero;
        }
        
        Resources.UnloadUnusedAssets();
        GC.Collect();

        for(int i = 1; i <= levels; i++)
         {
             if(SceneManager.GetSceneByBuildIndex(i).isLoaded == true)
             {
                   SceneManager.UnloadSceneAsync(i);
                   Debug.Log("Scene Unloaded " + i);
             }
         }

        SceneManager.LoadSceneAsync(PlayerPrefs.GetInt("Level") + 2);
    }
}
