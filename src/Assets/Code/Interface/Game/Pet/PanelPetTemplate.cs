/*
 * One entry in the pet list. Set records its slot id and template, LoadImage and HideImage load or
 * clear the icon, and UpdateData picks a status sprite. Click advances the SelectGalimim tutorial
 * step for Galimim and then tells PanelPet which slot was chosen, while Select toggles the
 * highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using Survival.Interface.Game.Tutorial;
namespace Survival.Interface.Game.Pet
{
    public class PanelPetTemplate : MonoBehaviour
    {
        public PanelPet panelPet;

        public Image imgIcon;
        public Image imgStatus;
        public Text txtName;
        public GameObject objSelect;

        public Sprite spNotTame;
        public Sprite spAlive;
        public Sprite spDie;
        public Sprite spCall;

        /// <summary>
        /// Slot index passed back to PanelPet.SelectSlot on click.
        /// </summary>
        public int id;
        public NPCTemplate npc;

        public void Set(int id, NPCTemplate npc)
        {
            this.id = id;
            this.npc = npc;
        }

        public void LoadImage()
        {
            imgIcon.sprite = npc.GetIcon();
        }

        public void HideImage()
        {
            imgIcon.sprite = null;
        }

        /// <summary>
        /// Status order is not tamed, then dead, then currently called, then alive, so a dead pet
        /// that is also the called one shows the dead sprite.
        /// </summary>
        public void UpdateData()
        {
            txtName.text = npc.GetNameLocalization();
            if (!MyPlayer.instance.petCollection.isTame(npc.name))
            {
                imgStatus.sprite = spNotTame;
                return;
            }
            if (MyPlayer.instance.petCollection.isDie(npc.name))
            {
                imgStatus.sprite = spDie;
            }
            else if (MyPlayer.instance.pet.id == npc.npc_id)
            {
                imgStatus.sprite = spCall;
            }
            else
            {
                imgStatus.sprite = spAlive;
            }
        }

        public void Click()
        {
            if (MyPlayer.instance.tutorial.DinoQuestTutorialStep == DinoQuestTutorialStep.SelectGalimim)
            {
                if (npc.name == "Galimim")
                {
                    SceneTutorial.instance.tutorialController.NextStepDino();
                }
            }
            panelPet.SelectSlot(id);
        }

        public void Select(bool value)
        {
            objSelect.SetActive(value);
        }
    }
}
