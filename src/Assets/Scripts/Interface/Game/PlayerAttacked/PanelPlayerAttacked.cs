/*
 * Flashes a hit image when the player or pet is attacked, placed at a random offset from its
 * anchor. Images come from one pool per kind. An inactive instance is reused; otherwise the scene
 * template is cloned next to it. Each image fades itself out and deactivates, which returns it to
 * its pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Interface.Game.PlayerAttacked
{
    public class PanelPlayerAttacked : MonoBehaviour
    {
        /// <summary>
        /// Scene templates used only as clone sources; they are never added to a pool and never
        /// shown.
        /// </summary>
        public PanelPlayerAttackedImage playerTemplate;
        public PanelPlayerAttackedImage petTemplate;

        List<PanelPlayerAttackedImage> listPlayerTemplate = new List<PanelPlayerAttackedImage>();
        List<PanelPlayerAttackedImage> listPetTemplate = new List<PanelPlayerAttackedImage>();

        // Use this for initialization
        void Start()
        {
            Events.instance.AddListener<EventPlayerAttacked>(PlayerAttackedListener);
            Events.instance.AddListener<EventPetAttacked>(PetAttackedListener);
        }

        private void OnDestroy()
        {
            Events.instance.RemoveListener<EventPlayerAttacked>(PlayerAttackedListener);
            Events.instance.RemoveListener<EventPetAttacked>(PetAttackedListener);
        }

        void PlayerAttackedListener(EventPlayerAttacked res)
        {
            PlayerAttacked();
        }

        void PetAttackedListener(EventPetAttacked res)
        {
            PetAttacked();
        }

        void PlayerAttacked()
        {
            ShowPanel(GetPlayerTemplate());
        }

        void PetAttacked()
        {
            ShowPanel(GetPetTemplate());
        }

        void ShowPanel(PanelPlayerAttackedImage panel)
        {
            // The integer Random.Range excludes its upper bound, so each offset falls in -100 to
            // 99 pixels.
            panel.rect.anchoredPosition = new Vector2(Random.Range(-100,100),Random.Range(-100,100));
            panel.Show();
        }

        PanelPlayerAttackedImage GetPlayerTemplate()
        {
            return GetTemplate(playerTemplate, listPlayerTemplate);
        }

        PanelPlayerAttackedImage GetPetTemplate()
        {
            return GetTemplate(petTemplate, listPetTemplate);
        }

        /// <summary>
        /// Returns the first inactive pooled item. If none is free, it clones the template and
        /// copies its position, parent and scale. SetParent keeps the world position, and the clone
        /// joins the pool.
        /// </summary>
        PanelPlayerAttackedImage GetTemplate(PanelPlayerAttackedImage template, List<PanelPlayerAttackedImage> list)
        {
            foreach (var item in list)
            {
                if (!item.gameObject.activeSelf)
                {
                    return item;
                }
            }
            var newInstance = Instantiate(template.gameObject);
            newInstance.transform.position = template.transform.position;
            newInstance.transform.SetParent(template.transform.parent);
            newInstance.transform.localScale = template.transform.localScale;
            var newComponent = newInstance.GetComponent<PanelPlayerAttackedImage>();
            list.Add(newComponent);
            return newComponent;
        }


    }
}
