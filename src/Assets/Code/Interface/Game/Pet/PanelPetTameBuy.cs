/*
 * Fills the buy/resurrect button for a pet template with the tame item's icon, a have/cost count
 * such as "2/5", and a status label: #Get when the player is short, otherwise #RessurectDino for a
 * tamed pet or #Tame for an untamed one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Pet
{
    public class PanelPetTameBuy : MonoBehaviour
    {
		public Text textStatus;
		public Text textCount;
		public Image iconItem;
      
		public void Set(NPCTemplate npc)
        {
			//set values to texts and image (buy button)
            bool isTame = MyPlayer.instance.petCollection.isTame(npc.name);
            string item = npc.tame.item;
			ItemTemplate itemT = ParseObjects.instance.items.GetTemplate(item);
			iconItem.sprite = (itemT!=null)?itemT.GetIcon():null;

            int has = MyPlayer.instance.items.GetItemCountByTemplateId(item);
            int cost = isTame ? npc.tame.resurrect : npc.tame.count;

			textCount.text = string.Format("{0}/{1}",has, cost);
			if (has < cost)
            {
				textStatus.text = Localization.GetText("#Get");
            }
            else
            {
				textStatus.text = isTame ? Localization.GetText("#RessurectDino") : Localization.GetText("#Tame");
            }

        }

        /// <summary>
        /// Only the icon is cleared; the texts stay until the next Set.
        /// </summary>
        public void Hide()
        {
			iconItem.sprite = null;
        }
    }
}
