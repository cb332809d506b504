// The island's tutorial overlay, as UI_Game's scene file holds it.
using Survival.Interface.Game.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// the tutorial's overlay: its texts sit on their plates, which it shows step by step (OK goes to the next step); the
		// dark back leaves a hole where the step points, and the hand shows what to do
		private static void BuildTutorial(TutorialController tutorial)
		{
			tutorial.Back = (RectTransform)Child<Image>(tutorial.gameObject, "Back", false).transform;
			tutorial.Hand = Child(tutorial.gameObject, "Hand", false, typeof(Image), typeof(HandTween)).GetComponent<HandTween>();
			tutorial.Hand.HandImage = tutorial.Hand.GetComponent<Image>();
			tutorial.MessagePanel = MessagePanel(tutorial, "MessagePanel");
			tutorial.SmallMessagePanel = MessagePanel(tutorial, "SmallMessagePanel");
			tutorial.GlowEffectGameObject = Child<Image>(tutorial.gameObject, "GlowEffect").gameObject;
			tutorial.GradientEffectGameObject = Child(tutorial.gameObject, "GradientEffect", false, typeof(GradientEffect));
			tutorial.TextBack = Child(tutorial.gameObject, "TextBack", false);
			tutorial.Description = Child<Text>(tutorial.TextBack, "Description");
			tutorial.TextBackButton = Button(tutorial.TextBack, "TextBackButton", tutorial, "NextStep");
			tutorial.TextBackNext = Child<TutorialNextStepPanel>(tutorial.gameObject, "TextBackNext", false);
			tutorial.DescriptionNext = Child<Text>(tutorial.TextBackNext.gameObject, "DescriptionNext");
			Button(tutorial.TextBackNext.gameObject, "BtnNext", tutorial.TextBackNext, "BtnNextClick");
			tutorial.GoalSlider = Child<Slider>(tutorial.gameObject, "GoalSlider", false);
			tutorial.GoalText = Child<Text>(tutorial.GoalSlider.gameObject, "GoalText");
		}

		// a message with its OK button
		private static TutorialMessagePanel MessagePanel(TutorialController tutorial, string name)
		{
			var panel = Child<TutorialMessagePanel>(tutorial.gameObject, name, false);
			panel.MessageText = Child<Text>(panel.gameObject, "MessageText");
			Button(panel.gameObject, "BtnOk", panel, "BtnOkClick");
			return panel;
		}
	}
}
