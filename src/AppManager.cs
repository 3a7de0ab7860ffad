/*
 * Keeps one app object across scene loads. It sets 60 FPS, initializes the achievement and review
 * managers, loads scenes by enum name, and registers or clears notifications as the app pauses or
 * resumes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using talbelio;

/// <summary>
/// アプリ全体を管理するマネージャー
/// </summary>
public class AppManager : SingletonMonoBehaviour<AppManager>
{

    public bool isAutoRun;
    public static bool IsAutoRun { 
        get { return Instance.isAutoRun; } 
        set { Instance.isAutoRun = value; } 
    }

    private void Awake()
    {
        // Setup runs only when CheckInstance succeeds, so a duplicate object does not repeat the
        // initialization.
        if (CheckInstance())
        {
            DontDestroyOnLoad(gameObject);

            Application.targetFrameRate = 60;

            AchievementManager.Init();
            ReviewManager.Init();
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            NotificationManager.RegisterNotification();
        }
        else
        {
            NotificationManager.ClearNotification();
        }
    }

    public void ChangeScene(AppScene scene)
    {
        // The enum member's name must match a scene name in the build.
        SceneManager.LoadScene(scene.ToString());
    }
}
