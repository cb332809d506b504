/*
 * Exposes the tutorial controller through a static instance set in Awake.
 */
using Survival.Interface.Game.Tutorial;
using UnityEngine;

public class SceneTutorial : MonoBehaviour
{
    public static SceneTutorial instance;
    public TutorialController tutorialController;
    void Awake()
    {
        instance = this;
    }
}
