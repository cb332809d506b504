/*
 * Drives the detail view for one pet template. Set stores the template, picks the shown color (the
 * called pet's color if this is the current pet, otherwise NORMAL), fills name, HP and attack,
 * applies tutorial button locks and then calls UpdateBtn. UpdateBtn splits on tame state: a tamed
 * pet with HP above zero gets the color strip, built from lazily cloned PanelPetTameColor
 * children, while an untamed or dead pet gets the buy/resurrect panel. The button handlers spend
 * items or gold through MyPlayer and Balance, then refresh this panel or ask panelPet to redraw
 * its list. The npc and color fields are shared by most methods, so Set must run before any other
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Survival.Interface.Game.Offer;
using UnityEngine.EventSystems;
using Survival.Interface.Game.Tutorial;

namespace Survival.Interface.Game.Pet
{
    public class PanelPetTame : MonoBehaviour
    {
        public Text txtName;
        public Image imgIcon;
        public Text txtHP;
        public Text txtDamage;

        public PanelPet panelPet;
        public PanelPetTameBuy panelPetTameBuy;
        public PanelPetInfo panelPetInfo;

        public GameObject panelBuy;
        public GameObject panelColor;
        public GameObject btnBuyColor;
        public GameObject btnSelectPet;
        public GameObject btnUnSelectPet;

        public RectTransform panelContentRectTransform;
        public RectTransform panelTemplateRectTransform;

        public PanelPetResTimerPanel ResPanel;
        public Button CallButton;
        public Button TameButton;
        public Button InfoButton;

        /// <summary>
        /// Template currently shown; assigned in Set and read by nearly every other method, so it
        /// is null until Set runs.
        /// </summary>
        private NPCTemplate npc;
        /// <summary>
        /// Color currently previewed, which may differ from the called pet's color and from the
        /// colors already bought.
        /// </summary>
        private NPCColorEnum color;
        /// <summary>
        /// Pool of color swatches created by GetChild; entries are reused and hidden rather than
        /// destroyed.
        /// </summary>
        private List<PanelPetTameColor> childObject = new List<PanelPetTameColor>();

        /// <summary>
        /// Closing the panel clears the buy icon and hides all swatches, so the next Set starts
        /// with no stale sprites.
        /// </summary>
        private void OnDisable()
        {
            panelPetTameBuy.Hide();
            HideColorImage();
        }

        public void Set(NPCTemplate npc)
        {
            panelPetInfo.Hide();
            // npc must be assigned before SetColor, which reads its color sprite and, through
            // UpdateColorBtn, its colors.
            this.npc = npc;
            if (MyPlayer.instance.pet.id == npc.npc_id)
            {
                SetColor(MyPlayer.instance.pet.color);
            }
            else
            {
                SetColor(NPCColorEnum.NORMAL);
            }
            txtName.text = npc.GetNameLocalization();
            // Tamed pets show current/max HP, e.g. "35/120"; untamed ones show only the template
            // maximum.
            if (MyPlayer.instance.petCollection.isTame(npc.name))
            {
                int hp = (int)MyPlayer.instance.petCollection.GetHP(npc.name);
                txtHP.text = string.Format("{0}/{1}", hp, npc.stats.max_hp);
            }
            else
            {
                txtHP.text = string.Format("{0}", npc.stats.max_hp);
            }
            txtDamage.text = npc.stats.attack.ToString();

            // During the CallGalimim tutorial step only Galimim's tame button works and info is
            // locked. At CloseMenu neither branch runs, so both buttons keep whatever enabled
            // state they already had.
            if (MyPlayer.instance.tutorial.DinoQuestTutorialStep == DinoQuestTutorialStep.CallGalimim)
            {
                if (npc.name == "Galimim")
                {
                    TameButton.enabled = true;
                }
                else
                {
                    TameButton.enabled = false;
                }
                InfoButton.enabled = false;
            }
            else if (MyPlayer.instance.tutorial.DinoQuestTutorialStep != DinoQuestTutorialStep.CloseMenu)
            {
                InfoButton.enabled = true;
                TameButton.enabled = true;
            }
            UpdateBtn();
        }

        /// <summary>
        /// Chooses between the color strip and the buy panel. A tamed pet with HP above zero gets
        /// the colors; a tamed pet at zero HP gets the buy panel plus the resurrection timer; an
        /// untamed pet gets the buy panel with no timer.
        /// </summary>
        private void UpdateBtn()
        {
            if (MyPlayer.instance.petCollection.isTame(npc.name) && MyPlayer.instance.petCollection.GetHP(npc.name) > 0)
            {
                panelPetTameBuy.Hide();
                panelBuy.SetActive(false);
                panelColor.SetActive(true);
                ResPanel.Hide();
                UpdateColor();
            }
            else
            {
                panelBuy.SetActive(true);
                panelColor.SetActive(false);
                if (MyPlayer.instance.petCollection.isTame(npc.name) && !(MyPlayer.instance.petCollection.GetHP(npc.name) > 0))
                {
                    ResPanel.Show(npc);
                }
                else
                {
                    ResPanel.Hide();
                }
                panelPetTameBuy.Set(npc);
                HideColorImage();
            }
        }

        /// <summary>
        /// Fills one swatch per template color (only the first on low quality), then hides pooled
        /// swatches beyond that count. Example: a pool of 4 and a template with 3 colors sets
        /// swatches 0 to 2 and hides 3; with low quality on, swatch 0 is set and 1 to 3 are hidden.
        /// </summary>
        private void UpdateColor()
        {
            int arrayCount = npc.tame.colors.Length;
            int childCount = childObject.Count;
            if(QualityManager.isLow)
            {
                arrayCount = 1;
            }
            Debug.Log(npc.name + " colors.Length  " + npc.tame.colors.Length); 
            for (int i = 0; i < arrayCount; i++)
            {
                PanelPetTameColor child = GetChild(i);
                child.Set(npc, i, color);
                // Swatch buttons are clickable only while tutorialQuest is true.
                if (!MyPlayer.instance.tutorial.tutorialQuest)
                {
                    child.GetComponent<Button>().enabled = false;
                }
                else
                {
                    child.GetComponent<Button>().enabled = true;
                }
            }
            for (int i = arrayCount; i < childCount; i++)
            {
               
                PanelPetTameColor child = GetChild(i);
                child.Hide();
            }
            gameObject.SetActive(true);
            
        }

        /// <summary>
        /// Refreshes swatch selection marks and shows at most one of buy-color, select or unselect.
        /// Order matters: an unbought color shows buy even for a dead pet; a bought color on a dead
        /// pet shows nothing; otherwise select appears unless this pet is already called in this
        /// exact color. Example: the called pet is this template in NORMAL while RED is previewed
        /// and bought, so select is shown.
        /// </summary>
        private void UpdateColorBtn()
        {
            int count = QualityManager.isLow ? 1 : npc.tame.colors.Length;
            for (int i = 0; i < count; i++)
            {
                PanelPetTameColor child = GetChild(i);
                child.Set(npc, i, color);
            }

            if (!MyPlayer.instance.petCollection.isBuyColor(npc.name, color))
            {
                //Buy
                btnBuyColor.SetActive(true);
                btnUnSelectPet.SetActive(false);
                btnSelectPet.SetActive(false);
            }
            else if (MyPlayer.instance.petCollection.GetHP(npc.name) <= 0)
            {
                //Nothing
                btnBuyColor.SetActive(false);
                btnUnSelectPet.SetActive(false);
                btnSelectPet.SetActive(false);
            }
            else if ( MyPlayer.instance.pet.id != npc.npc_id || (MyPlayer.instance.pet.id == npc.npc_id && MyPlayer.instance.pet.color!=color))
            {
                //Select
                btnSelectPet.SetActive(true);
                btnUnSelectPet.SetActive(false);
                btnBuyColor.SetActive(false);
            }
            else
            {
                //UnSelect
                btnSelectPet.SetActive(false);
                btnUnSelectPet.SetActive(true);
                btnBuyColor.SetActive(false);
            }
        }

        /// <summary>
        /// Hides every pooled swatch, including ones beyond the current template's color count.
        /// </summary>
        private void HideColorImage()
        {
            int childCount = childObject.Count;
            for (int i = 0; i < childCount; i++)
            {
                PanelPetTameColor child = childObject[i];
                child.Hide();
            }
        }

        /// <summary>
        /// Entry point for swatch clicks as well as Set; updates the preview icon and the action
        /// buttons but not which panel is active.
        /// </summary>
        public void SetColor(NPCColorEnum color)
        {
            this.color = color;
            imgIcon.sprite = npc.GetColorSprite(color);
            UpdateColorBtn();
        }

        public void ShowInfo()
        {
            panelPetInfo.Show(npc);
        }

        /// <summary>
        /// Spends the template's tame item: the resurrect cost if already tamed, the tame count
        /// otherwise. When the player holds fewer items nothing is spent and a source for the item
        /// is opened instead, chosen by npc.take; the offers route opens only when network time is
        /// available and offers exist.
        /// </summary>
        public void BtnBuyClick()
        {
           
            bool isTame = MyPlayer.instance.petCollection.isTame(npc.name);
            int cost = isTame ? npc.tame.resurrect : npc.tame.count;

            int has = MyPlayer.instance.items.GetItemCountByTemplateId(npc.tame.item);
            if (has < cost)
            {
                switch (npc.take)
                {
                    case NPCTakeEnum.crystal_gacha:
                        // Roulette is opened with 1 for crystal_gacha and any unlisted take value,
                        // and with 0 for gold_gacha.
                        SceneRoulette.instance.panelRoulette.Show(1);
                        break;
                    case NPCTakeEnum.gold_gacha:
                        SceneRoulette.instance.panelRoulette.Show(0);
                        break;
                    case NPCTakeEnum.offers:
                        if (MyNetworkTime.Instance.isNetworkTime && OfferChecker.Instance.HasOffers.Value)
                        {
                            CanvasSwitcher.SwitchOnCanvas(
                                    SceneOffer.Instance.PanelOffer.transform.root.GetComponent<Canvas>(),
                                    () => { SceneOffer.Instance.PanelOffer.Show(string.Empty); });

                        }
                        break;
                    default:
                        SceneRoulette.instance.panelRoulette.Show(1);
                        break;
                }
                return;
            }

            // Items are deleted before the tame state changes, and tame state is read again below,
            // so the branch matches the cost chosen above.
            MyPlayer.instance.DeleteItem(npc.tame.item, cost);
            if (!MyPlayer.instance.petCollection.isTame(npc.name))
            {
                // New pets always start with the NORMAL color; buying during the TameGalimim
                // tutorial step advances it only for Galimim.
                MyPlayer.instance.petCollection.BuyPet(npc, NPCColorEnum.NORMAL);
                if(MyPlayer.instance.tutorial.DinoQuestTutorialStep == DinoQuestTutorialStep.TameGalimim)
                {
                    if(npc.name == "Galimim")
                    {
                        SceneTutorial.instance.tutorialController.NextStepDino();
                    }
                }
            }
            else
            {
                // Resurrecting also hides the timer panel and deletes its timer.
                MyPlayer.instance.petCollection.Resurrect(npc);
                ResPanel.Hide();
                ResPanel.DeleteTimer();
                panelPet.UpdateChild();
            }
            panelPet.UpdateChild();
        }

        /// <summary>
        /// Color purchases use gold from Balance, not items; too little gold opens the shop on its
        /// gold tab and spends nothing. After buying, both the swatches and the action buttons are
        /// redrawn so the swatch loses its price.
        /// </summary>
        public void BtnBuyColor()
        {
            int cost = npc.GetColorCost(color);
            if (cost > Balance.golds)
            {
                SceneOption.instance.panelOption.ShowGroup(OptionTabs.Shop);
                SceneOption.instance.panelShop.SetSelectType(ShopItemType.GOLD);
                return;
            }
            Balance.golds -= cost;
            MyPlayer.instance.petCollection.BuyColor(npc.name, color);
            UpdateColor();
            UpdateColorBtn();
        }

        /// <summary>
        /// Calls the pet in the previewed color; during the CallGalimim tutorial step it also
        /// advances the tutorial when the pet is Galimim.
        /// </summary>
        public void BtnSelectPet()
        {
            if (MyPlayer.instance.tutorial.DinoQuestTutorialStep == DinoQuestTutorialStep.CallGalimim)
            {
                if (npc.name == "Galimim")
                {
                    SceneTutorial.instance.tutorialController.NextStepDino();
                }
            }
            MyPlayer.instance.petCollection.CallPet(npc.name, color);
            panelPet.UpdateChild();
        }

        /// <summary>
        /// Dismisses the current pet through PetDie on the player's pet, then redraws the list.
        /// </summary>
        public void BtnDeselectPet()
        {
            MyPlayer.instance.pet.PetDie();
            panelPet.UpdateChild();
        }

        /// <summary>
        /// Grows the pool on demand by cloning the template until index i exists, so GetChild(5) on
        /// an empty pool creates Item_0 to Item_5. Scale is reset after SetParent because
        /// reparenting keeps world scale, which can leave the clone scaled by the content's
        /// transform.
        /// </summary>
        private PanelPetTameColor GetChild(int i)
        {
            while (i >= childObject.Count)
            {
                GameObject o = Instantiate(panelTemplateRectTransform.gameObject);
                RectTransform t = o.GetComponent<RectTransform>();
                o.SetActive(true);
                o.name = "Item_" + i;

                t.SetParent(panelContentRectTransform);
                o.transform.localScale = Vector3.one;

                PanelPetTameColor child = o.GetComponent<PanelPetTameColor>();
                childObject.Add(child);
            }
            return childObject[i];
        }

        public Transform GetButtonTameTransform()
        {
            return TameButton.transform;
        }
        public Transform GetButtonCallTransform()
        {
            return CallButton.transform;
        }
    }
}
