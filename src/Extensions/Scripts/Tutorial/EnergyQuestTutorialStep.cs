namespace Survival.Interface.Game.Tutorial
{
    public enum EnergyQuestTutorialStep
    {
        None = -1,
        LowEnergy = 0,
        OpenQuest,
        AcceptQuest,
        Progress,
        ClaimReward = 4,
        End,

        // the fourth step ("#EnergyTutorStep4"): food is eaten from here on
        STEP4 = Progress
    }
}
