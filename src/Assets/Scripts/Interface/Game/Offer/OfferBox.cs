/*
 * A selectable offer tile in a scroll list, driven by reactive properties that are set from
 * outside. Selected swaps the contour between the checked and unchecked sprites, Looked hides the
 * unseen indicator once it is true, and ImagePath loads the tile image from the offer icon folder.
 * A click reports the tile's Name to the buy panel. The tile adds itself to its scroll's list on
 * Start and removes itself on destroy, so Scroll must be assigned before Start.
 */
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Offer {
    public class OfferBox : MonoBehaviour
    {
        public Image OfferImage;
        public Image ContourImage;
        public int Index;
        public Image IndicatorGameObject;
        [HideInInspector] public BoolReactiveProperty Looked;
        [HideInInspector] public StringReactiveProperty ImagePath;
        [HideInInspector] public OfferScroll Scroll;
        public BoolReactiveProperty Selected;
        [HideInInspector] public string Name;
        private ObservablePointerClickTrigger _clickTrigger;

        private void Awake()
        {
            // Fetched in Awake so the trigger is ready when Start subscribes to its clicks.
            _clickTrigger = GetComponent<ObservablePointerClickTrigger>();
        }

        void Start()
        {
            Selected.Subscribe(
                x => {
                    if (x) {
                        ContourImage.sprite = OfferChecker.Instance.BoxWithCheckSprite;
                    } else {
                        ContourImage.sprite = OfferChecker.Instance.BoxWithoutCheckSprite;
                    }
                });
            
            Looked.Subscribe(
                x => {
                    IndicatorGameObject.enabled = !x;
                });

            ImagePath.Subscribe(
                x => {
                    OfferImage.sprite = MyLoad.sprite($"icon/offer/{x}", false);
                });

            _clickTrigger.OnPointerClickAsObservable().Subscribe(
                x => { PanelOfferBuy.Instance.UpdateSelectedOffer(Name); });

            ContourImage.sprite = OfferChecker.Instance.BoxWithoutCheckSprite;
            Scroll.OfferBoxesList.Add(this);
        }

        private void OnDestroy()
        {
            Scroll.OfferBoxesList.Remove(this);
        }
    }
}
