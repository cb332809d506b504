/*
 * Base view for an inventory slot: icon, a count badge or a durability bar, an equipped marker,
 * and the slot's Button or Toggle. Every element is optional, and each setter checks for null. The
 * count badge and the durability bar are mutually exclusive, because setting a count hides the bar
 * and setting durability hides the count. HideIcon resets the slot to empty. Show, Hide and
 * HideIcon are virtual so derived slots can extend them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface
{
	public class SlotTemplate : MonoBehaviour
	{
		public Image imgIcon;
		public Image imgCount;
		public Text textCount;
		public Slider sliderDurability;
		public Image sliderDurabilityFill;
		public GameObject IsEqiped;

		public Button _thisBtn;
		public Toggle _thisToogle;

		public virtual void Show ()
		{
			gameObject.SetActive (true);
		}

		public virtual void Hide ()
		{
			gameObject.SetActive (false);
		}

		public void SetBtnInteractable (bool value)
		{
			// The this != null check uses Unity's destroyed-object comparison, so a destroyed slot
			// never calls GetComponent. The component is cached after the first lookup.
			if (_thisBtn == null && this != null)
			{
				_thisBtn = GetComponent<Button> ();
			}
			if (_thisBtn != null)
			{
				_thisBtn.interactable = value;
			}
		}

		public void SetToogleInteractable (bool value)
		{
			if (_thisToogle == null && this != null)
			{
				_thisToogle = GetComponent<Toggle> ();
			}
			if (_thisToogle != null)
			{
				_thisToogle.interactable = value;
			}
		}

		public void SetToogleIsOn (bool value)
		{
			if (_thisToogle == null && this != null)
			{
				_thisToogle = GetComponent<Toggle> ();
			}
			if (_thisToogle != null)
			{
				_thisToogle.isOn = value;
			}
		}

		public void SetIconEnable (bool value)
		{
			// A disabled item is shown by tinting its icon gray, not by hiding it.
			if (imgIcon != null)
				imgIcon.color = value ? Color.white : Color.gray;
		}

		public void SetSprite (Sprite spriteLoad)
		{
			if (imgIcon != null)
			{
				imgIcon.sprite = spriteLoad;
				imgIcon.gameObject.SetActive (true);
			}
		}

		public void SetDurability (float curValue, float maxValue)
		{
			SetCount (false);
			// The bar appears only when maxValue is positive, so items without durability show
			// neither a bar nor a count.
			SetDurability (maxValue > 0);

			// Maps durability to a 0–1 fraction for both the slider and the colour. For example,
			// 25 of 100 gives 0.25, a colour a quarter of the way from red to green.
			float pers = curValue / maxValue;

			if (sliderDurability != null)
			{
				sliderDurability.value = pers;
			}
			if (sliderDurabilityFill != null)
			{
				sliderDurabilityFill.color = Color.Lerp (Color.red, Color.green, pers);
			}

		}

		public void SetDurability (bool value)
		{
			if (sliderDurability)
				sliderDurability.gameObject.SetActive (value);
		}

		public void SetCount (int count)
		{
			// Hides the durability bar first, so a stackable item never shows both indicators.
			SetDurability (false);
			SetCount (true);

			if (textCount != null)
			{
				textCount.text = count.ToString ();
			}
		}

		public void SetCount (bool value)
		{
			if (imgCount != null)
				imgCount.gameObject.SetActive (value);
		}

		public void SetIsEqiped (bool value)
		{
			if (IsEqiped != null)
				IsEqiped.SetActive (value);
		}

		public virtual void HideIcon ()
		{
			if (imgIcon != null)
			{
				imgIcon.sprite = null;
				imgIcon.gameObject.SetActive (false);
			}
			// Clears every indicator along with the icon, so a reused empty slot keeps no count,
			// bar or equipped marker from its previous item.
			SetCount (false);
			SetDurability (false);
			SetIsEqiped (false);
		}
	}
}
