namespace Survival.Interface.Game.Tutorial
{
    public enum DinoQuestTutorialStep
    {
        None = -1,
        OpenDinoMenu = 0,
        SelectGalimim,
        TameGalimim,
        CallGalimim,
        CloseMenu,
        MountInfo,
        MountUp,
        PetInfo = 7,
        End,

        // a new game starts here: opening the pet menu moves on to the Galimim
        NotInitilized = OpenDinoMenu
    }
}
