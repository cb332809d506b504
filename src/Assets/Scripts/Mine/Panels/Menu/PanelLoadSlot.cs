/*
 * Load-game slot with restore from the cloud. A click passes the slot id and its save to
 * PanelMenu.Load. LoadFromCloud asks SaveController for a cloud file, records that file for this
 * slot and then fetches it. Data that arrives is written to this slot's local save and the slot is
 * redrawn. An image URL that arrives is downloaded in a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Survival.Interface.Menu
{
    public class PanelLoadSlot : PanelMenuSlot
    {
        public PanelMenu panelMenu;
        public GameObject btnCloudLoad;

        public override void UpdateSlot()
        {
            base.UpdateSlot();

            // The cloud button shows only on Google market builds and only when the player is
            // signed in.
            if (BuildSettings.Market == TargetMarket.GOOGLE)
            {
                btnCloudLoad.SetActive(GPGSLogin.authenticated);
            }
            else
            {
                btnCloudLoad.SetActive(false);
            }
        }

        public override void HideSlot()
        {
            base.HideSlot();
            // The base HideSlot leaves the button alone; disabling it here keeps an empty slot
            // from being clicked to load.
            SetBtn(false);
        }

        public override void ClickSlot()
        {
            // The save read in OnEnable is passed by reference so PanelMenu.Load can read its
            // pixel mode flag.
            panelMenu.Load(id, ref data);
        }

        public void LoadFromCloud()
        {
            SaveController.SelectSlotToLoad(SelectSlotToLoadCallBack);
        }

        private void SelectSlotToLoadCallBack(string fileName)
        {
            // A null or empty file name ends the flow and nothing is changed.
            if (fileName != null && fileName.Length > 0)
            {
                Debug.Log("SelectSlotToLoadCallBack " + fileName);
                SaveController.SetCloudFileName(id, fileName);
                SaveController.LoadFromCloud(id, LoadFromCloudDataCallBack, LoadFromCloudDataURLCallBack);
            }
        }

        private void LoadFromCloudDataCallBack(SaveLoad loadData)
        {
            if (loadData == null)
            {
                return;
            }

            data = loadData;
            // The cloud copy overwrites this slot's local save before UpdateSlot, so the file on
            // disk matches what the slot shows.
            SaveController.Save(id, data, false);
            UpdateSlot();
        }

        private void LoadFromCloudDataURLCallBack(string loadDataURL)
        {
            if (loadDataURL == null || loadDataURL == string.Empty)
            {
                return;
            }

            StartCoroutine(LoadIcon(loadDataURL));
        }

        private IEnumerator LoadIcon(string url)
        {
            WWW www = new WWW(url);
            // Yielding the WWW object waits for the request, and the loop checks isDone again
            // after each wait.
            while (!www.isDone)
                yield return www;

            // On a download error the coroutine ends without creating a sprite.
            if (!string.IsNullOrEmpty(www.error))
                yield break;

            Sprite icon = Sprite.Create(www.texture, new Rect(0f,0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
            yield return null;
        }
    }
}
