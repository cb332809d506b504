/*
 * Panel holding the load-game slots. Show only activates it, while Hide also resets every slot to
 * its empty look and drops its loaded save.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Menu
{
    public class PanelLoad : MonoBehaviour
    {
        public PanelMenuSlot[] slots;

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            foreach(PanelMenuSlot slot in slots)
            {
                slot.HideSlot();
            }
        }
    }
}
