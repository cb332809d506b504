namespace Survival.Interface.Game.Tutorial
{
    // The steps follow one another: NextStep adds 1, and step + 1 names the "#TutorStep" text.
    public enum TutorialSteps
    {
        None = -1,
        CameraMovement = 0,
        PlayerMovement,
        FindTree,
        CutTree,
        OpenInventory1,
        OpenCraft,
        SwitchToWeaponCategiry,
        ResourcesForAxe,
        CraftAxe,
        CraftInfo,
        GoToInventory,
        AxeToFastSlot,
        ResourcesInfo,
        CloseInventory1,
        UseAxeFromFastSlot,
        BuilderMode,
        HouseFilter,
        ExitBuilderMode,
        GoodLuck = 18,
        End
    }
}
