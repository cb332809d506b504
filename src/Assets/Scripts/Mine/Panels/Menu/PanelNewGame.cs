/*
 * New-game wizard. NewGame records the chosen slot, then an empty slot goes on at once while an
 * occupied one first asks for confirmation in panelAccept. CreateNewGame offers a cloud save only
 * to signed-in players on Google market builds, and otherwise goes straight to difficulty. The
 * cloud step always records a file name (empty when declined or none is picked) and then opens
 * difficulty. SetDifficult opens the tutorial prompt, and either answer stores the difficulty in
 * PlayerPrefs, sets the tutorial flag and starts the game through PanelMenu.NewGame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Menu
{
    public class PanelNewGame : MonoBehaviour
    {
        public PanelMenu panelMenu;
        public GameObject panelCloudSave;
        public GameObject panelAccept;
        public GameObject TutorialWindow;
        public GameObject DiffWindow;
        public PanelMenuSlot[] slots;
        private Difficult difficult;

        public void Show()
        {
            gameObject.SetActive(true);

            // Every sub-window is closed so a reopened panel always starts at slot choice.
            PanelAcceptHide();
            DiffWindowHide();
            CloudSaveHide();
            TutorialHide();
        }

        public void Hide()
        {
            gameObject.SetActive(false);

            foreach (PanelMenuSlot slot in slots)
            {
                slot.HideSlot();
            }
        }

        public void TutorialShow()
        {
            TutorialWindow.SetActive(true);
        }

        public void TutorialHide()
        {
            TutorialWindow.SetActive(false);
        }

        public void DiffWindowShow()
        {
            DiffWindow.SetActive(true);
        }

        public void DiffWindowHide()
        {
            DiffWindow.SetActive(false);
        }

        public void CloudSaveShow()
        {
            panelCloudSave.SetActive(true);
        }

        public void CloudSaveHide()
        {
            panelCloudSave.SetActive(false);
        }

        public void PanelAcceptShow()
        {
            panelAccept.SetActive(true);
        }

        public void PanelAcceptHide()
        {
            panelAccept.SetActive(false);
        }

        public void NewGame(int id, bool isNew)
        {
            // The slot is set first because the cloud file name calls below use
            // SaveController.CurrentSlot.
            SaveController.CurrentSlot = id;
            if (isNew)
            {
                CreateNewGame();
            }
            else
            {
                PanelAcceptShow();
            }
        }

        public void CreateNewGame()
        {
            if (GPGSLogin.authenticated && BuildSettings.Market == TargetMarket.GOOGLE)
            {
                CloudSaveShow();
            }
            else
            {
                DiffWindowShow();
            }
        }

        public void UseCloud(bool use)
        {
            if (use)
            {
                SaveController.SelectSlotToSave(CallbackFileName);      // показать слоты сохранения
            }
            else
            {
                // Declining clears any cloud file name left on this slot before going to
                // difficulty.
                SaveController.SetCloudFileName(SaveController.CurrentSlot, string.Empty);
                DiffWindowShow();
            }
        }

        private void CallbackFileName(string fileName)
        {
            if (fileName != null && fileName.Length > 0)
            {
                SaveController.SetCloudFileName(SaveController.CurrentSlot, fileName);
            }
            else
            {
                SaveController.SetCloudFileName(SaveController.CurrentSlot, string.Empty);
            }

            DiffWindowShow();
        }

        public void SetDifficult(int dif)
        {
            // The integer is cast straight to Difficult, so it must match an enum value.
            difficult = (Difficult)dif;
            Analytics.SetDifficult(difficult);
            DiffWindowHide();
            TutorialShow();
        }

        public void SetDifficultClose()
        {
            // Closes the wizard's windows together and goes back to slot choice.
            DiffWindowHide();
            TutorialHide();
            PanelAcceptHide();
        }

        public void YesTutorial()
        {
            // The difficulty is saved to PlayerPrefs under the key "Difficult" as an int before
            // the game scene is requested.
            PlayerPrefs.SetInt("Difficult", (int)difficult);
            SceneLoadManager.IsTutorial = true;
            panelMenu.NewGame();
        }

        public void NoTutorial()
        {
            PlayerPrefs.SetInt("Difficult", (int)difficult);
            SceneLoadManager.IsTutorial = false;
            panelMenu.NewGame();
            Analytics.TutorialSkip();
        }
    }
}
