/*
 * Rope quest tutorial steps: -1 none, Prepare 0, Progress 1, End 2.
 */
namespace Survival.Interface.Game.Tutorial
{
    public enum RopeQuestTutorialStep
    {
        None = -1,
        Prepare = 0,
        Progress,
        End
    }
}
