/*
 * Rebuilds the window's row of boxes from a list of offers by cloning one inactive template under
 * Content. Each clone gets its index, offer name and image, plus look and selection states read at
 * build time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Interface.Game.Offer
{
    // The row of offer boxes in the offer window; a box joins OfferBoxesList when it starts.
    public class OfferScroll : MonoBehaviour
    {
        public List<OfferBox> OfferBoxesList = new List<OfferBox>();
        public RectTransform Content;
        public OfferBox BoxTemplate;

        private void Awake()
        {
            // The template is hidden so it never shows as a box of its own.
            BoxTemplate.gameObject.SetActive(false);
        }

        public void SetOffers(List<Offer> offers, string selected)
        {
            // Every child except the template is destroyed, so a rebuild never stacks on old
            // boxes.
            for (int i = Content.childCount - 1; i >= 0; i--)
            {
                Transform child = Content.GetChild(i);
                if (child != BoxTemplate.transform)
                {
                    Destroy(child.gameObject);
                }
            }
            for (int i = 0; i < offers.Count; i++)
            {
                OfferBox box = Instantiate(BoxTemplate, Content);
                box.name = "Offer_" + i;
                box.Index = i;
                box.Scroll = this;
                box.Name = offers[i].Name;
                // A missing InterfaceParams gives an empty image path.
                box.ImagePath.Value = offers[i].InterfaceParams != null ? offers[i].InterfaceParams.ImagePath : string.Empty;
                box.Looked.Value = OfferChecker.Instance.IsLooked(offers[i]);
                // Only the offer whose name equals selected starts out selected.
                box.Selected.Value = offers[i].Name == selected;
                box.gameObject.SetActive(true);
            }
        }
    }
}
