/*
 * Keeps a pool of template clones under a content panel, so the list can grow and shrink without
 * destroying slots. A subclass sets itemCountAll and calls FillItems, which clones the template as
 * needed, then shows or hides the pooled slots. The pool only ever grows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Interface.Game
{
    // A scroll list of slots cloned from a template: itemCountAll slots are shown, itemCountFill of them hold an item.
    public class FillScrollBox : MonoBehaviour
    {
        public RectTransform panelContentRectTransform;
        public RectTransform panelTemplateRectTransform;

        protected int itemCountFill;
        protected int itemCountAll;
        protected readonly List<GameObject> childObject = new List<GameObject>();

        protected void FillItems(int first)
        {
            // The pool only grows: after this loop Count is at least itemCountAll, and slots kept
            // from a longer earlier list stay for reuse.
            while (childObject.Count < itemCountAll)
            {
                GameObject child = Instantiate(panelTemplateRectTransform.gameObject);
                child.name = "Item_" + childObject.Count;
                child.GetComponent<RectTransform>().SetParent(panelContentRectTransform);
                // SetParent keeps the world transform, so the clone's scale can pick up the
                // content panel's scaling; this resets it.
                child.transform.localScale = Vector3.one;
                childObject.Add(child);
            }
            // Slots before first keep their state. Example: a pool of 5 with itemCountAll 3 and
            // first 0 shows slots 0–2 and hides 3–4.
            for (int i = first; i < childObject.Count; i++)
            {
                childObject[i].SetActive(i < itemCountAll);
            }
        }
    }
}
