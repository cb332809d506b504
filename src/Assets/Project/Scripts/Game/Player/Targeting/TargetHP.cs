/*
 * Shows the name and health bar of the object being attacked, hiding itself three seconds after
 * the last hit. It listens for EventAttackObject from Start until OnDestroy. Each event shows the
 * panel, sets the text, tweens the slider and schedules Hide. A later hit cancels that pending
 * Hide, so the timer restarts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game
{
	public class TargetHP : MonoBehaviour
	{
		const float SHOW_TIME = 3.0f;

		public Slider sliderHP;
		public Text textName;

		void Show ()
		{
			// Cancels the pending Hide from the previous hit, so a stream of attacks keeps the
			// panel open.
			this.CancelInvoke ();

			this.gameObject.SetActive (true);
		}

		void Hide ()
		{
			this.gameObject.SetActive (false);
		}

		void Start ()
		{
			// Subscribes before hiding. Start runs once, so the panel keeps listening while
			// inactive and can reopen itself.
			Events.instance.AddListener<EventAttackObject> (ActionAttackObject);

			Hide ();
		}

		void OnDestroy ()
		{
			Events.instance.RemoveListener<EventAttackObject> (ActionAttackObject);
		}

		void ActionAttackObject (EventAttackObject res)
		{
			Show ();

			SetText (res.name);
			SetSlider (res.curValue, res.maxValue);

			// Hide is invoked by name, so renaming that method silently stops the panel from
			// closing.
			this.Invoke ("Hide", SHOW_TIME);
		}

		void SetSlider (float curValue, float maxValue)
		{
			// Kills any running tween first, so quick successive hits do not fight over the value.
			sliderHP.DOKill ();
			// Tweens to the health fraction over 0.3 seconds. For example, 30 of 120 gives 0.25.
			sliderHP.DOValue (curValue / maxValue, 0.3f).SetEase (Ease.OutSine);
		}

		void SetText (string text)
		{
			textName.text = text;
		}
	}
}
