/*
 * Admin panel that lists quest incidents in paged containers. Show rebuilds the pages for the
 * current save slot and jumps to page 0. PageIndex is the single source of truth: its subscription
 * shows only the selected page and updates the page label, and the derived StartPage and EndPage
 * flags switch the Prev and Next buttons. Hide destroys the built pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Parse;
using Survival.Obritra;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class PanelQuestAdmin : MonoBehaviour
{
    [HideInInspector] public IntReactiveProperty PageIndex;
    public List<GameObject> QuestPagesList;
    public PanelAdminQuestPrefab QuestAdminPrefab;
    public GameObject QuestContainerPrefab;
    public Text PageNumText;

    public ReactiveProperty<bool> StartPage;
    public ReactiveProperty<bool> EndPage;
    public UnityEngine.UI.Button PrevButton;
    public UnityEngine.UI.Button NextButton;
    public Transform PagesContainer;

    void Awake()
    {
        PageIndex = new IntReactiveProperty();
        // The page list is empty when Awake runs, so the guard skips the initial notification.
        // Later values must be valid indices, because nothing else checks the range.
        PageIndex.Subscribe(x =>
        {
            if (QuestPagesList.Count < 1)
                return;

            foreach (var page in QuestPagesList)
            {
                page.gameObject.SetActive(false);
            }

            QuestPagesList[x].gameObject.SetActive(true);

            PageNumText.text = x.ToString();
        });

        StartPage = PageIndex.Select(x => x <= 0).ToReactiveProperty();
        StartPage.Subscribe(x =>
        {
            PrevButton.interactable = !x;
        });

        // Compared against QuestPagesList.Count at the moment PageIndex changes, so a rebuilt list
        // is seen on the next notify.
        EndPage = PageIndex.Select(x => x == QuestPagesList.Count - 1).ToReactiveProperty();
        EndPage.Subscribe(x =>
        {
            NextButton.interactable = !x;
        });
    }

    /// <summary>
    /// Prev and Next have no bounds check; the index stays in range only because the buttons are
    /// made non-interactable at the ends.
    /// </summary>
    public void PrevBtnClick()
    {
        PageIndex.Value -= 1;
        
    }
    public void NextBtnClick()
    {
        PageIndex.Value += 1;
    }

    private void UpdateQuest()
    {
        // Only slots 0 to 2 are valid, since Started and Completed are indexed by slot.
        if (SaveController.CurrentSlot < 0 || SaveController.CurrentSlot > 2)
            return;

        QuestPagesList.Clear();
        foreach (var group in ParseObjects.instance.obritra.Incindents)
        {
            // Incidents the current slot has neither started nor completed, matched with
            // ObritraNameComparer.
            var notStarted =
                group.Incindents.AsEnumerable()
                    .Where(q => !ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].ToList().Contains(q, new ObritraNameComparer())
                    && !(ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].ToList().Contains(q, new ObritraNameComparer())))
                    .ToList();

            var canceledOrAbleToComplete =
                group.Incindents.AsEnumerable()
                    .Where(q => ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].ToList().Contains(q, new ObritraNameComparer())
                         || ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].ToList().Contains(q, new ObritraNameComparer()))
                    .ToList();

            // Started or completed incidents come first, then the rest. Union also drops duplicate
            // entries.
            var unionList = canceledOrAbleToComplete.Union(notStarted).ToList();


            int j = 0;
            // Builds at least one page even for an empty group, then one page per 29 items,
            // passing j as the page number. Example: 60 items gives pages 0, 1 and 2, because 3 ×
            // 29 = 87 is not below 60.
            do
            {
                var page = Instantiate(QuestContainerPrefab);
                page.transform.SetParent(PagesContainer, false);
                QuestPagesList.Add(page);
                page.GetComponent<AdminQuestContainer>().UpdateQuest(QuestAdminPrefab, unionList, j);
                j++;
            } while (j * 29 < unionList.Count);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateQuest();
        // Forced so page 0 is shown and the page label and buttons update even when the index was
        // already 0.
        PageIndex.SetValueAndForceNotify(0);
        StartPage.SetValueAndForceNotify(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Destroys the pages from last to first, then empties the list, so a later Show starts
        // from a clean set.
        for (int i = QuestPagesList.Count - 1; i > -1; i--)
        {
            Destroy(QuestPagesList[i].gameObject);
        }
        QuestPagesList.Clear();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
