/*
 * Provides parameterless methods that each start one service (analytics, ads, purchases,
 * localization, platform login or the application object), so each can be triggered on its own.
 */
using UnityEngine;

public class TestInit : MonoBehaviour
{
	public void StartAnalytics()
	{
        Analytics.StartSession();
	}

    public void StartMyAppodeal()
    {
        MyAppodeal.instance.Init();
    }

    public void StartMyAppodealShowRewardedVideo()
    {
        MyAppodeal.showRewardedVideo();
    }

    public void StartMyIAP()
    {
        MyIAP.instance.Init();
    }

    public void StartLocalization()
    {
        Localization.instance.SetLanguage(MyGameManager.language);
    }

	/// <summary>
	/// Initializes the application object before loading the SceneLoader scene, so the next scene
	/// starts with it set up.
	/// </summary>
	public void Next()
	{
        MApplication.instance.Init();

        UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLoader");
	}

    public void StartMApplication()
    {
        MApplication.instance.Init();
    }

    public void StartGPGSLogin()
    {
        GPGSLogin.Init();
    }
}
