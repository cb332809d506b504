/*
 * Lets an inventory action button work as a drop target. Releasing a dragged inventory item over
 * it runs the button's click handlers as if it were clicked. While a drag hovers over it, its
 * image swaps between the pressed and highlighted sprites. Each handler first checks that the
 * button is interactable and that the shared inventory panel reports a drag in progress.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Survival.Interface.Game.Inventory;

namespace Survival.Interface.Game.Building
{
    public class PanelInventoryBtnAction : MonoBehaviour,  IDropHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public PanelInventory panelInventory;
        private Button actionButton;

        private void Start()
        {
            actionButton = GetComponent<Button>();
        }

        public void OnDrop(PointerEventData eventData)
        {
            // pointerDrag is null when nothing is being dragged, so a plain pointer release over
            // the button never fires the action.
            if (actionButton.interactable && panelInventory.IsDraggingItem && eventData.pointerDrag != null)
            {
                actionButton.onClick.Invoke();
                Debug.Log("Dropped object was: " + eventData.pointerDrag);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (actionButton.interactable && panelInventory.IsDraggingItem)
            {
                GetComponent<Image>().sprite = actionButton.spriteState.pressedSprite;
            }
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            if (actionButton.interactable && panelInventory.IsDraggingItem)
            {
                GetComponent<Image>().sprite = actionButton.spriteState.highlightedSprite;
            }
        }
    }
}
