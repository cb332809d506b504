namespace Survival.Interface.Game.Tutorial
{
    public enum BonfireQuestTutorialStep
    {
        None = -1,
        Progress = 0,
        LetsMakeFire,
        CloseInventory,
        BuildMode,
        BonfireMenu,
        SelectBonfire,
        FindPlace,
        CloseBuildingMode,
        Final = 8,
        End,

        // the craft screen and the option tabs name the crafting step so
        Start = Progress,
        StartTask = Progress
    }
}
