/*
 * Prepares global game state before the first scene loads: levels, saved progress and money,
 * quality, constants, a scene-change hook and an optional jump back into a saved run. The order
 * matters, since money is read through GetProgress right after playersProgress is loaded.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Startup
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void OnBeforeSceneLoadRuntimeMethod() 
    {
        Constant.levels = Constant.LoadLevels();
        Constant.playersProgress = SaveLoad.Load();
        Constant.money = Constant.GetProgress().GetMoney();
        Constant.UpdatePlayerProgress();
        _SetSelectedQualityLevel();
        Constant.Init();
        _SetSceneChangeCallbackMethod();
        _LoadSavedGameIfAny();
    }
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void OnAfterSceneLoadRuntimeMethod()
    {
    }
    [RuntimeInitializeOnLoadMethod]
    public static void OnRuntimeMethodLoad()
    {
    }
    public static void OnSceneChange(Scene previousScene,Scene newScene)
    {
        Time.timeScale = 1;//make sure if user leaves on pause menu that the game does not stay paused
        // Reports an app activation to the Facebook SDK on every scene change, initializing the
        // SDK first if needed.
        if(FB.IsInitialized)
        {
            FB.ActivateApp();
        }else{
            FB.Init(()=>{
                FB.ActivateApp();
            });
        }
    }
    static void _SetSelectedQualityLevel()
    {
        int index;
        // Index 0 is used when no QualityLevel preference is stored; passing true also applies
        // expensive changes.
        if(PlayerPrefs.HasKey("QualityLevel"))
        {
            index = PlayerPrefs.GetInt("QualityLevel");    
        }else{
            index = 0;
        }
        QualitySettings.SetQualityLevel(index,true);
    }
    static void _LoadSavedGameIfAny()
    {
        PlayersProgress progress = Constant.GetProgress();
        if(progress.GetSavedGame() != null)
        {            
            // A saved game at wave 1 or earlier is not resumed.
            if(progress.GetSavedGame().waveNumber <= 1)
            {
                return;
            }
            Constant.world = progress.GetSavedGame().level.worldNumber;
            Constant.level = progress.GetSavedGame().level.number;
            Utility.LoadScene("RunLevel");
        }
    }
    
    static void _SetSceneChangeCallbackMethod()
    {
        // Loads the Utility scene additively, on top of whatever scene loads first.
        SceneManager.LoadScene("Utility",LoadSceneMode.Additive);
        SceneManager.activeSceneChanged += OnSceneChange;
    }

}
