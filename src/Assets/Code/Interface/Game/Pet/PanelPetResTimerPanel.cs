using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Survival.Interface.Game.Pet
{
    // Time left until a dead dino comes back by itself (PetTimerChecker resurrects it when the time is up).
    public class PanelPetResTimerPanel : MonoBehaviour
    {
        public Text txtTimer;

        private PetTimerChecker _petTimerChecker;
        private NPCTemplate npc;

        // bound by PetInstaller; found in the scene when this panel's scene was loaded after the injection
        private PetTimerChecker petTimerChecker
        {
            get
            {
                if (_petTimerChecker == null)
                    _petTimerChecker = FindObjectOfType<PetTimerChecker>();
                return _petTimerChecker;
            }
        }

        [Inject]
        public void Init(PetTimerChecker petTimerChecker)
        {
            _petTimerChecker = petTimerChecker;
        }

        public void Show(NPCTemplate npc)
        {
            this.npc = npc;
            gameObject.SetActive(true);
            UpdateTimer();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void DeleteTimer()
        {
            if (npc != null)
            {
                petTimerChecker.DeleteTimer(npc.name);
            }
        }

        private void Update()
        {
            UpdateTimer();
        }

        private void UpdateTimer()
        {
            if (npc == null)
                return;
            if (!MyPlayer.instance.petCollection.isDie(npc.name))
            {
                // the timer is over and the dino is back: the dino tab shows it alive
                Hide();
                SceneOption.instance.panelPet.UpdateChild();
                return;
            }

            TimeSpan left = petTimerChecker.LeftTime(npc);
            if (left < TimeSpan.Zero)
            {
                left = TimeSpan.Zero;
            }
            txtTimer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }
    }
}
