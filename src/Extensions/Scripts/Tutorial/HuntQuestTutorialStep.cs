/*
 * Hunt quest tutorial steps: -1 for none, then Progress 0 to End 5.
 */
namespace Survival.Interface.Game.Tutorial
{
    public enum HuntQuestTutorialStep
    {
        None = -1,
        Progress = 0,
        OpenInventory,
        ResourcesInfo,
        EggsInfo,
        CloseMenu,
        End
    }
}
