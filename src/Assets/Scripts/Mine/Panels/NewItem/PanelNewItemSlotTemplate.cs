/*
 * One animated popup in the PanelNewItem queue. Each Set method fills icon, count and delete
 * marker, then calls Show. Show raises the shared counter, places the popup above the ones already
 * moving, and slides it down to END_POS. On completion it deactivates itself, which returns it to
 * the pool, and lowers the counter.
 */
using UnityEngine;
using DG.Tweening;

namespace Survival.Interface.Game.NewItem
{
    public class PanelNewItemSlotTemplate : SlotTemplate
    {
        private const float DELAY_TIME = 0.2f;
        private const float ONE_POS_SPEED = 0.35f;

        public PanelNewItem panelNewItem;
        public GameObject imgDelete;

        private RectTransform _rect;

        public void SetUpdateCount(PlayerItemsTemplate item, int delta)
        {
            if (item == null || item.itemInfo == null)
            {
                return;
            }

            SetSprite(item.itemInfo.GetIcon());
            // The raw delta is shown, so a loss of 3 reads as a negative count.
            SetCount(delta);
            imgDelete.SetActive(false);
            Show();
        }

        public void SetDelete(PlayerItemsTemplate item)
        {
            if (item == null || item.itemInfo == null)
            {
                return;
            }
            
            SetSprite(item.itemInfo.GetIcon());
            SetCount(false);
            // The delete marker is shown in place of a count.
            imgDelete.SetActive(true);
            Show();
        }

        public void SetCurrency(Currency currency, int delta)
        {
            SetSprite(MyLoad.GetIcon(currency));
            // The delta is negated for display: a balance delta of 50 is passed to SetCount as
            // -50.
            SetCount(-delta);
            imgDelete.SetActive(false);
            Show();
        }

        public override void Show()
        {
            panelNewItem.showingItem++;

            transform.SetAsFirstSibling();
            // Activating before _rect is used matters: a clone that was never active runs Awake
            // here, which sets _rect.
            gameObject.SetActive(true);

            // With more than two children, the popup starts CELL_HEIGHT above the child at index
            // 1; otherwise, when showingItem becomes 1, it starts at -316 + 48 = -268.
            if (panelNewItem.transform.childCount > 2)
            {
                float top = panelNewItem.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition.y;
                _rect.anchoredPosition = new Vector2(PanelNewItem.CELL_WIDTH / 2f, top + PanelNewItem.CELL_HEIGHT);
            }
            else
            {
                _rect.anchoredPosition = new Vector2(PanelNewItem.CELL_WIDTH / 2f, PanelNewItem.END_POS + PanelNewItem.CELL_HEIGHT * panelNewItem.showingItem);
            }

            Sequence sequence = DOTween.Sequence();

            // After 0.2 s the popup slides to END_POS in (childCount - 1) * 0.35 s; four children
            // give 1.05 s. childCount also counts inactive pooled popups.
            sequence.AppendInterval(DELAY_TIME).Append(_rect.DOAnchorPosY(PanelNewItem.END_POS, (transform.parent.childCount - 1) * ONE_POS_SPEED)).OnComplete(
                delegate
                {
                    gameObject.SetActive(false);
                    panelNewItem.showingItem--;
                }
                );
        }

        void Awake()
        {
            _rect = GetComponent<RectTransform>();
        }

        void HideInvoke()
        {

        }

        public override void Hide()
        {

        }
    }
}
