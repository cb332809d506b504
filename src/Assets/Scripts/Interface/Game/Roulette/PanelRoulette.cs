using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Roulette
{
	// Egg roulette window: one tab per egg (0 - gold egg, 1 - crystal egg), each a PanelRouletteEgg.
	public class PanelRoulette : MonoBehaviour
	{
		public Toggle[] toggleGroup;
		public GameObject[] panelGroup;
		public Button[] buttons;

		public void Show(int tab)
		{
			gameObject.SetActive(true);
			for (int i = 0; i < toggleGroup.Length; i++)
			{
				toggleGroup[i].isOn = i == tab;
			}
			ToogleOnValueChanged();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
			Resources.UnloadUnusedAssets();
		}

		public void ToogleOnValueChanged()
		{
			for (int i = 0; i < toggleGroup.Length; i++)
			{
				if (panelGroup[i] != null)
				{
					panelGroup[i].SetActive(toggleGroup[i].isOn);
				}
			}
		}

		// off while an egg cracks, so that the window is neither closed nor switched in the middle
		public void SetBtnActive(bool value)
		{
			foreach (var toggle in toggleGroup)
			{
				toggle.interactable = value;
			}
			foreach (var button in buttons)
			{
				button.interactable = value;
			}
		}

		// not enough gold or crystal eggs for a crack: the shop page that sells them
		public void BtnOpenShop(Currency currency)
		{
			switch (currency)
			{
				case Currency.GOLD:
					SceneOption.instance.panelShop.SetSelectType(ShopItemType.GOLD);
					break;
				case Currency.CRYSTAL_EGG:
					SceneOption.instance.panelShop.SetSelectType(ShopItemType.EGG);
					break;
			}
			Hide();
			SceneOption.instance.panelOption.ShowGroup(OptionTabs.Shop);
		}
	}
}
