/*
 * Show writes the template's localized name, icon and a text block of story, HP and attack into
 * the panel and activates it; Hide drops the sprite and deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Pet
{
    // Description of a dino: its name, picture, story ("#<name>Info"), health and attack.
    public class PanelPetInfo : MonoBehaviour
    {
        public Text txtName;
        public Image imgIcon;
        public Text txtInfo;

        public void Show(NPCTemplate npc)
        {
            txtName.text = npc.GetNameLocalization();
            imgIcon.sprite = npc.GetIcon();

            string info = Localization.GetText("#" + npc.name + "Info") + "\n";
            info += string.Format("{0} {1}\n", Localization.GetText("#Stat_HP"), npc.stats.max_hp);
            info += string.Format("{0} {1}\n", Localization.GetText("#Stat_ATTACK"), npc.stats.attack);
            // Each appended line ends in a newline, so Trim drops the last one and the text has no
            // blank tail.
            txtInfo.text = info.Trim();

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            imgIcon.sprite = null;
            gameObject.SetActive(false);
        }
    }
}
