/*
 * Shows one pooled slot per tameable dino and keeps one of them selected in panelPetTame. Each
 * time the panel is enabled, UpdateChild reads the tameable list from ParseObjects, refills the
 * slots in order and restores the last selection. When it is disabled, the slot images are hidden
 * before unused assets are unloaded. The npcs and childObject lists share indices, so slot i
 * always stands for npcs[i].
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Interface.Game.Pet
{
    // Dino tab of the option menu: one slot per tameable dino, the selected one shown in panelPetTame.
    public class PanelPet : MonoBehaviour
    {
        public PanelPetTame panelPetTame;

        public RectTransform panelContentRectTransform;
        public RectTransform panelTemplateRectTransform;

        private int selectId;
        private List<NPCTemplate> npcs = new List<NPCTemplate>();
        private List<PanelPetTemplate> childObject = new List<PanelPetTemplate>();

        private void OnEnable()
        {
            UpdateChild();
        }

        private void OnDisable()
        {
            for (int i = 0; i < childObject.Count; i++)
            {
                childObject[i].HideImage();
            }
            // This runs after every slot's HideImage, so assets those images no longer use can be
            // freed.
            Resources.UnloadUnusedAssets();
        }

        public void UpdateChild()
        {
            npcs = ParseObjects.instance.npcs.GetTame();
            for (int i = 0; i < npcs.Count; i++)
            {
                PanelPetTemplate child = GetChild(i);
                child.Set(i, npcs[i]);
                child.LoadImage();
                child.UpdateData();
                child.gameObject.SetActive(true);
            }
            for (int i = npcs.Count; i < childObject.Count; i++)
            {
                childObject[i].gameObject.SetActive(false);
            }
            // With no tameable dinos, nothing is selected, and panelPetTame keeps whatever it last
            // showed.
            if (npcs.Count > 0)
            {
                // The saved index is clamped to the new list. Example: selectId 4 with 3 dinos
                // selects slot 2.
                SelectSlot(Mathf.Clamp(selectId, 0, npcs.Count - 1));
            }
        }

        /// <summary>
        /// id must lie within 0..npcs.Count-1, because it indexes npcs directly.
        /// </summary>
        public void SelectSlot(int id)
        {
            selectId = id;
            for (int i = 0; i < npcs.Count; i++)
            {
                childObject[i].Select(i == id);
            }
            panelPetTame.Set(npcs[id]);
        }

        public Transform GetDinoTransform(string name)
        {
            // Returns the slot of the first dino with that name, or null if none matches.
            for (int i = 0; i < npcs.Count; i++)
            {
                if (npcs[i].name == name)
                {
                    return childObject[i].transform;
                }
            }
            return null;
        }

        private PanelPetTemplate GetChild(int i)
        {
            // Clones the template until index i exists. UpdateChild asks for indices in ascending
            // order, so each call adds at most one slot.
            while (i >= childObject.Count)
            {
                GameObject o = Instantiate(panelTemplateRectTransform.gameObject);
                RectTransform t = o.GetComponent<RectTransform>();
                o.SetActive(true);
                o.name = "Item_" + childObject.Count;

                t.SetParent(panelContentRectTransform);
                o.transform.localScale = Vector3.one;

                PanelPetTemplate child = o.GetComponent<PanelPetTemplate>();
                child.panelPet = this;
                childObject.Add(child);
            }
            return childObject[i];
        }
    }
}
