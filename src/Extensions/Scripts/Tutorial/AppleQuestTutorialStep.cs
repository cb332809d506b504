/*
 * Apple quest tutorial steps: -1 for none, then 0 to 9 in order, with End as 10.
 */
namespace Survival.Interface.Game.Tutorial
{
    public enum AppleQuestTutorialStep
    {
        None = -1,
        PressQuestMenu = 0,
        SelectQuestInfo,
        QuestConditionInfo,
        QuestRewardInfo,
        CloseQuest,
        Progress,
        PressArrow,
        PressQuestIcon,
        ClaimReward,
        FinalStep = 9,
        End
    }
}
