/*
 * Base class for a save-slot button in the menu panels. On every enable it reads its slot's save
 * from disk and draws either the filled state, with button, line and play time, or the empty
 * state. Subclasses override ClickSlot and HideSlot and read or replace the protected data.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Survival.Interface.Menu
{
    public class PanelMenuSlot : MonoBehaviour
    {
        public int id;
        public GameObject panelLine;
        public Text textSaveTime;
        public Text textNotEnable;
        public GameObject SlotTextContainer;

        private Button _thisBtn;
        protected SaveLoad data;

        public virtual void OnEnable()
        {
            // Reading again on every enable means a save changed while the panel was hidden shows
            // up the next time it opens.
            SaveController.LoadFromDisk(id, out data);
            UpdateSlot();
        }

        public virtual void UpdateSlot()
        {
            if (data != null)
            {
                SetSlot();
            }
            else
            {
                HideSlot();
            }
        }

        public virtual void SetSlot()
        {
            SetBtn(true);
            SetLine(true);
            textNotEnable.enabled = false;
            textSaveTime.enabled = true;
            // The statistic is taken as seconds; 3725 shows as 01:02:05 with TimeSpan's default
            // format.
            TimeSpan timePlayed = TimeSpan.FromSeconds(data.GetStatisticTime());
            textSaveTime.text = timePlayed.ToString();
            SlotTextContainer.SetActive(true);
        }

        public virtual void HideSlot()
        {
            SetLine(false);
            textNotEnable.enabled = true;
            textSaveTime.enabled = false;
            // HideSlot also drops the loaded save, so a later ClickSlot sees null until OnEnable
            // reads the disk again.
            data = null;
            SlotTextContainer.SetActive(false);
        }

        public virtual void SetBtn(bool value)
        {
            // The Button is looked up once and cached; without a Button component, SetBtn does
            // nothing.
            if (_thisBtn == null)
            {
                _thisBtn = GetComponent<Button>();
            }
            if (_thisBtn != null)
            {
                _thisBtn.interactable = value;
            }
        }

        public virtual void SetLine(bool value)
        {
            if (panelLine != null)
            {
                panelLine.SetActive(value);
            }
        }

        public virtual void ClickSlot()
        {
            
        }
    }
}
