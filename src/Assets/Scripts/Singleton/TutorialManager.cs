/*
 * Holds tutorial progress as plain fields: the main step, one step for each side quest starting at
 * None, and several flags. TutorialStep converts the stored int. isEnable is true only while
 * tutorialQuest is false.
 */
using Survival.Interface.Game.Tutorial;

public class TutorialManager
{
    // true once the main tutorial is over
    public bool tutorialQuest = true;
    // the step of the main tutorial, saved as int
    public int tutorialStep = (int)TutorialSteps.None;
    public ResourceAddItem neadItem;

    public AppleQuestTutorialStep AppleQuestTutorialStep = AppleQuestTutorialStep.None;
    public EnergyQuestTutorialStep EnergyQuestTutorialStep = EnergyQuestTutorialStep.None;
    public RopeQuestTutorialStep RopeQuestTutorialStep = RopeQuestTutorialStep.None;
    public BonfireQuestTutorialStep BonfireQuestTutorialStep = BonfireQuestTutorialStep.None;
    public HuntQuestTutorialStep HuntQuestTutorialStep = HuntQuestTutorialStep.None;
    public DinoQuestTutorialStep DinoQuestTutorialStep = DinoQuestTutorialStep.None;

    public bool CanBreakStep;
    public bool CanSkip;
    public int SelectItemId;
    public bool OpenInventory;
    public bool CloseInventory;

    /// <summary>
    /// This property reads and writes tutorialStep directly, so the stored int and the enum value
    /// always match.
    /// </summary>
    public TutorialSteps TutorialStep
    {
        get { return (TutorialSteps)tutorialStep; }
        set { tutorialStep = (int)value; }
    }

    public bool isEnable
    {
        get { return !tutorialQuest; }
    }
}
