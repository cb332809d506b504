/*
 * Chains additive loads of the scenes named in scenelist, each name suffixed with
 * QualityManager.prefixScene, and starts the game after the last one. Every sceneLoaded
 * notification pulls the next name off the front of the list. The final scene is awaited in a
 * coroutine that calls StartGame, and a notification that finds the list empty calls
 * WorldEvents.UIIsLoaded. StartGame records an enter action and leaves the menu. It then either
 * creates a new game with or without the tutorial, or loads the current save slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadManager : MonoBehaviour
{

    public List<string> scenelist;
    public static bool IsTutorial;
    void Start ()
    {
        SceneManager.sceneLoaded += sceneLoaded;
        LoadSceneList();
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= sceneLoaded;

    }

    void sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        LoadSceneList();
    }
    
    private void LoadSceneList()
    {
        // For [A, B]: Start loads A; A's sceneLoaded sees one entry and loads B through the
        // coroutine; B's sceneLoaded then finds the list empty.
        if (scenelist.Count > 0)
        {
            if (scenelist.Count == 1)
            {
                StartCoroutine(LoadLastScene(scenelist[0] + QualityManager.prefixScene));
            }
            else {
                SceneManager.LoadSceneAsync(scenelist[0] + QualityManager.prefixScene, LoadSceneMode.Additive);                
            }

            scenelist.RemoveAt(0);
        }
        else
        {
            
            WorldEvents.UIIsLoaded();
        }

    }
    private IEnumerator LoadLastScene(string sceneName)
    {
        AsyncOperation asyncLoad;
        asyncLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
        StartGame();
    }

    void StartGame ()
    {
        // The game is marked active before the enter action records the player's x and z with the
        // network UTC time.
        Survival.Obritra.AtomicActionChecker.GameActive = true;
        Survival.Obritra.AtomicActionChecker.AddAction(new Survival.Obritra.AtomicEnter
        {
            Position = new Survival.Obritra.Coordinate
            {
                X = SceneIsland.instance.player.position.x,
                Z = SceneIsland.instance.player.position.z
            },
            Time = MyNetworkTime.Instance.GetTimeUTC(),
        });
        MyPlayer.instance.inMenu = false;
        SceneController.instance.panelController.Show();

        // IsNewGame and IsTutorial are static one-shot flags reset here after use, so a later load
        // of this scene loads the save slot instead.
        if (IsNewGame)
        {
            SceneTutorial.instance.tutorialController.gameObject.SetActive(true);
            SceneIsland.instance.saveManager.NewGame();
            IsNewGame = false;

            if (IsTutorial) YesTutorial();
            else NoTutorial();
            IsTutorial = false;
        }
        else
        {
            SceneIsland.instance.saveManager.LoadGame(SaveController.CurrentSlot);
            SceneTutorial.instance.tutorialController.gameObject.SetActive(true);
        }
        // Runs after both branches, so the tutorial controller sees the freshly created or loaded
        // state.
        SceneTutorial.instance.tutorialController.SetTutorial();
        if (Balance.pixelMod)
            MyPlayer.instance.AddPixelModItem();


    }
    public void YesTutorial ()
    {
        // Difficulty comes from the PlayerPrefs key Difficult, defaulting to 0 cast to the
        // Difficult enum.
        MyPlayer.instance.difficult.difficult = (Difficult)PlayerPrefs.GetInt("Difficult", 0);
        SceneTutorial.instance.tutorialController.ResetStep();

        MyPlayer.instance.tutorial.tutorialQuest = false;
        MyPlayer.instance.AddStartItemsTutorial();
        SceneIsland.instance.saveManager.SaveGame(null, true);

        MyPlayer.instance.tutorial.AppleQuestTutorialStep = Survival.Interface.Game.Tutorial.AppleQuestTutorialStep.PressQuestMenu;
        MyPlayer.instance.tutorial.DinoQuestTutorialStep = Survival.Interface.Game.Tutorial.DinoQuestTutorialStep.NotInitilized;

    }
    public void NoTutorial ()
    {
        MyPlayer.instance.difficult.difficult = (Difficult)PlayerPrefs.GetInt("Difficult", 0);
        MyPlayer.instance.AddStartItemsNoTutorial();
        MyPlayer.instance.tutorial.tutorialQuest = true;
        MyPlayer.instance.tutorial.AppleQuestTutorialStep = Survival.Interface.Game.Tutorial.AppleQuestTutorialStep.PressQuestMenu;
        MyPlayer.instance.tutorial.DinoQuestTutorialStep = Survival.Interface.Game.Tutorial.DinoQuestTutorialStep.NotInitilized;
        SceneIsland.instance.saveManager.SaveGame(null, true);
    }

    public static bool IsNewGame = false;
}
