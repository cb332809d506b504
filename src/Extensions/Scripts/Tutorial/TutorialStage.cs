/*
 * Names the five stages of the tutorial, Apple through Dino.
 */
namespace Survival.Interface.Game.Tutorial
{
    public enum TutorialStage
    {
        Apple,
        Energy,
        Bonfire,
        Hunt,
        Dino
    }
}
