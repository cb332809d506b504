/*
 * Shows a short queue of popups for item count changes, item deletions and balance changes,
 * listening only while enabled. The popups come from a pool: the first inactive one is reused,
 * otherwise the template is cloned under its parent and added to the pool. Each popup raises
 * showingItem when shown and lowers it when its animation ends, and new events are dropped while
 * five are showing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Survival.Interface.Game.NewItem
{
    public class PanelNewItem : MonoBehaviour
    {
        /// <summary>
        /// Events that arrive while this many popups are showing are dropped, not queued.
        /// </summary>
        private const byte MAX_ITEM = 5;

        public GameObject template;
        /// <summary>
        /// END_POS is the Y where every popup ends its slide, and popups enter CELL_HEIGHT apart
        /// above each other.
        /// </summary>
        public const float END_POS = -316f;
        public const float CELL_HEIGHT = 48f;
        public const float CELL_WIDTH = 60f;
        public byte showingItem;

        private List<PanelNewItemSlotTemplate> pullList = new List<PanelNewItemSlotTemplate>();

        private void OnEnable()
        {
            Events.instance.AddListener<EventUpdateBalance>(UpdateBalanceListener);
            Events.instance.AddListener<EventItemUpdateCount>(ActionItemUpdateCount);
            Events.instance.AddListener<EventItemDelete>(ActionItemDelete);
        }

        private void OnDisable()
        {
            Events.instance.RemoveListener<EventUpdateBalance>(UpdateBalanceListener);
            Events.instance.RemoveListener<EventItemUpdateCount>(ActionItemUpdateCount);
            Events.instance.RemoveListener<EventItemDelete>(ActionItemDelete);
        }

        private void ActionItemUpdateCount(EventItemUpdateCount arg)
        {
            if (showingItem >= MAX_ITEM)
            {
                return;
            }

            GetTemplate().SetUpdateCount(arg.item, arg.delta);
        }

        private void ActionItemDelete(EventItemDelete arg)
        {
            if (showingItem >= MAX_ITEM)
            {
                return;
            }

            GetTemplate().SetDelete(arg.item);
        }

        private void UpdateBalanceListener(EventUpdateBalance arg)
        {
            // The purchase sound plays for every balance change, even when the popup is dropped.
            PlayerSound.BuyItem();
            if (showingItem >= MAX_ITEM)
            {
                return;
            }

            GetTemplate().SetCurrency(arg.currency, arg.delta);
        }

        private PanelNewItemSlotTemplate GetTemplate()
        {
            foreach(PanelNewItemSlotTemplate item in pullList)
            {
                // An inactive popup is free, since each popup deactivates itself when its
                // animation finishes.
                if (!item.gameObject.activeSelf)
                {
                    return item;
                }
            }

            GameObject slotObject = Instantiate(template.gameObject);
            // The clone gets the template's parent and scale so it sits in the same layout as the
            // template.
            slotObject.transform.SetParent(template.transform.parent);
            slotObject.transform.localScale = template.transform.localScale;
            PanelNewItemSlotTemplate result = slotObject.GetComponent<PanelNewItemSlotTemplate>();
            pullList.Add(result);
            return result;
        }
    }
}
