// The island's tutorial overlay, as UI_Game's scene file holds it.
using Survival.Interface.Game.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static partial class IslandScenes
	{
		// the tutorial's overlay: its texts sit on their plates, which it shows step by step (OK goes to the next step)
		private static void BuildTutorial(TutorialController tutorial)
		{
			tutorial.GlowEffectGameObject = Child<Image>(tutorial.gameObject, "GlowEffect").gameObject;
			tutorial.GradientEffectGameObject = Child(tutorial.gameObject, "GradientEffect", false, typeof(GradientEffect));
			tutorial.TextBack = Child(tutorial.gameObject, "TextBack", false);
			tutorial.Description = Child<Text>(tutorial.TextBack, "Description");
			tutorial.TextBackButton = Button(tutorial.TextBack, "TextBackButton", tutorial, "NextStep");
			tutorial.TextBackNext = Child<TutorialNextStepPanel>(tutorial.gameObject, "TextBackNext", false);
			tutorial.DescriptionNext = Child<Text>(tutorial.TextBackNext.gameObject, "DescriptionNext");
			tutorial.GoalSlider = Child<Slider>(tutorial.gameObject, "GoalSlider", false);
			tutorial.GoalText = Child<Text>(tutorial.GoalSlider.gameObject, "GoalText");
		}
	}
}
