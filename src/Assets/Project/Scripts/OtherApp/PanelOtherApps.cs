/*
 * Shows the manager's app list as cloned rows under a content transform. Each time the panel is
 * enabled, it shows the not-working text and polls every frame until the manager reports isInit.
 * It then hides that text, removes old rows and adds one template clone per entry, passing the
 * entry to the clone's slot Init. If no manager is found, the text stays visible.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelOtherApps : MonoBehaviour
{
    private OtherAppManager _otherAppManager;

    public GameObject template;
    public RectTransform content;
    public GameObject txtNotWork;

    private OtherAppManager otherAppManager
    {
        get
        {
            if (_otherAppManager == null)
            {
                _otherAppManager = FindObjectOfType<OtherAppManager>();
            }
            return _otherAppManager;
        }
        set
        {
            _otherAppManager = value;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        Resources.UnloadUnusedAssets();
    }

    void OnEnable()
    {
        txtNotWork.SetActive(true);
        StartCoroutine(ShowOtherApp());

    }

    IEnumerator ShowOtherApp()
    {
        if(otherAppManager == null)
        {
            yield break;
        }

        // If loading failed, this loop runs until the panel is deactivated, which stops its
        // coroutines.
        while(!otherAppManager.isInit)
        {
            yield return null;
        }

        txtNotWork.SetActive(false);
        // OnEnable runs on every Show, so old rows must go or each reopening would add a second
        // set.
        ClearContentList();
        int Count = otherAppManager.OtherApps.Count;
        for (int i = 0; i < Count; i++)
        {
            GameObject go = Instantiate(template);
            go.transform.SetParent(content);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            // name is the panel's own name, so clones are called "<panel name> 0", "<panel name>
            // 1" and so on.
            go.name = name + " " + i;
            PanelOtherAppsSlotTemplate slot = go.GetComponent<PanelOtherAppsSlotTemplate>();

            slot.Init(otherAppManager.OtherApps[i]);

        }
    }




    void ClearContentList()
    {
        int childCount = content.childCount;
        // Goes from the last child to the first and skips the template, which may sit under
        // content.
        for (int i = childCount - 1; i >= 0; --i)
        {
            GameObject go = content.transform.GetChild(i).gameObject;
            if (!go.Equals(template))
            {
                Destroy(go);
            }
        }
    }
}
