/*
 * Saves the game on its own in two ways. A purchase event or a balance-update event saves at once,
 * and a coroutine checks on a fixed period and saves when enough time has passed since the last
 * save. Nothing starts until Load is called: Load stamps lastSave and then runs Init, which
 * subscribes the event handlers and starts the timer. Every save goes through Save, which resets
 * lastSave, so the timer always counts from the most recent save of either kind. Timed saves are
 * held back while MyPlayer reports the player is in a menu.
 */
using System.Collections;
using Survival.Interface.Game.Tutorial;
using UnityEngine;

public class AutoSave : MonoBehaviour
{
    /// <summary>
    /// MIN_TIME is both the coroutine's wait between checks and the smallest gap ActionSave
    /// accepts, and MAX_TIME is the gap at which the timer saves. With lastSave at 0, checks run at
    /// 0, 60 and 120, and the one at 120 saves. If an event saves at 70, the checks at 120 and 180
    /// see gaps of 50 and 110, and the save comes at 240, so a timed save can land up to MAX_TIME +
    /// MIN_TIME after the previous save.
    /// </summary>
    private const float MIN_TIME = 60f;
    private const float MAX_TIME = 120f;
    public SaveManager saveManager;
    /// <summary>
    /// Time of the latest save, or of Load if nothing has saved yet; it is the reference point for
    /// both gap checks.
    /// </summary>
    private long lastSave;
    /// <summary>
    /// Makes Init run once, so calling Load again does not add a second set of listeners or a
    /// second timer coroutine.
    /// </summary>
    private bool isInit = false;

    /// <summary>
    /// Subscribes to eleven game events and starts the timer. Of these handlers, only
    /// ActionOfferBuy and ActionUpdateBalance save.
    /// </summary>
    private void Init()
    {
        if (isInit)
            return;
        isInit = true;
        Events.instance.AddListener<EventTameNewPet>(ActionTameNewPet);
        Events.instance.AddListener<EventItemUpdateCount>(ActionItemUpdateCount);
        Events.instance.AddListener<EventItemUpdateDurability>(ActionItemUpdateDurability);
        Events.instance.AddListener<EventItemDelete>(ActionItemDelete);
        Events.instance.AddListener<EventItemEqip>(ActionItemEqip);
        Events.instance.AddListener<EventCompleteQuest>(ActionCompleteQuest);
        Events.instance.AddListener<EventClaimQuest>(ActionClaimQuest);
        Events.instance.AddListener<EventOfferBuy>(ActionOfferBuy);
        Events.instance.AddListener<EventTamePetDie>(ActionPetTameDie);
        Events.instance.AddListener<EventTamePetResurrect>(ActionPetTameResurrect);
        Events.instance.AddListener<EventUpdateBalance>(ActionUpdateBalance);
        StartCoroutine(TimerSave());
    }

    /// <summary>
    /// Removes the same eleven listeners that Init added, so the global Events instance no longer
    /// calls into this component.
    /// </summary>
    private void OnDisable()
    {
        Events.instance.RemoveListener<EventTameNewPet>(ActionTameNewPet);
        Events.instance.RemoveListener<EventItemUpdateCount>(ActionItemUpdateCount);
        Events.instance.RemoveListener<EventItemUpdateDurability>(ActionItemUpdateDurability);
        Events.instance.RemoveListener<EventItemDelete>(ActionItemDelete);
        Events.instance.RemoveListener<EventItemEqip>(ActionItemEqip);
        Events.instance.RemoveListener<EventCompleteQuest>(ActionCompleteQuest);
        Events.instance.RemoveListener<EventClaimQuest>(ActionClaimQuest);
        Events.instance.RemoveListener<EventOfferBuy>(ActionOfferBuy);
        Events.instance.RemoveListener<EventTamePetDie>(ActionPetTameDie);
        Events.instance.RemoveListener<EventTamePetResurrect>(ActionPetTameResurrect);
        Events.instance.RemoveListener<EventUpdateBalance>(ActionUpdateBalance);
    }

    private void ActionTameNewPet(EventTameNewPet arg)
    {
    }

    private void ActionItemUpdateCount(EventItemUpdateCount arg)
    {
    }

    private void ActionCompleteQuest(EventCompleteQuest arg)
    {
    }

    private void ActionClaimQuest(EventClaimQuest arg)
    {
    }

    /// <summary>
    /// A purchase saves at once, ignoring MIN_TIME, and this restarts the MAX_TIME countdown.
    /// </summary>
    private void ActionOfferBuy(EventOfferBuy arg)
    {
        long time = BelnoFen.Utility.MyUtils.getTimeSec();
        Save(time);
    }

    private void ActionPetTameDie(EventTamePetDie arg)
    {
    }

    private void ActionPetTameResurrect(EventTamePetResurrect arg)
    {
    }

    private void ActionItemUpdateDurability(EventItemUpdateDurability arg)
    {
    }

    private void ActionItemDelete(EventItemDelete arg)
    {
    }

    private void ActionItemEqip(EventItemEqip arg)
    {
    }

    /// <summary>
    /// A balance change saves at once in the same way as a purchase.
    /// </summary>
    private void ActionUpdateBalance(EventUpdateBalance arg)
    {
        MyDebug.Log("Balance Save");
        long time = BelnoFen.Utility.MyUtils.getTimeSec();
        Save(time);
    }

    // вызывается при загрузке игры
    public void Load()
    {
        // Stamping the time before Init starts the timer means the first check sees a gap near 0.
        // Left at its default of 0, lastSave would give a gap past MAX_TIME and cause an immediate
        // save.
        lastSave = BelnoFen.Utility.MyUtils.getTimeSec();
        Init();
    }

    // action save and set timer
    private void Save(long time)
    {
        // Updating lastSave here makes every save, from an event or from the timer, restart the
        // countdown.
        lastSave = time;
        saveManager.SaveGame(null, false);
    }

    // to save
    private void ActionSave()
    {
        // Unlike the event handlers, this path skips saving while in a menu and also needs at
        // least MIN_TIME since the last save, so repeated calls inside that window save at most
        // once.
        if (MyPlayer.instance.inMenu)
            return;

        long time = BelnoFen.Utility.MyUtils.getTimeSec();
        if (time - lastSave < MIN_TIME)
            return;

        Debug.Log("ActionSave");
        Save(time);
    }

    // Timer to save
    private IEnumerator TimerSave()
    {
        while (true)
        {
            // A save that falls due during a menu is not lost: the next check after leaving the
            // menu still sees the gap at or above MAX_TIME and saves.
            if (!MyPlayer.instance.inMenu)
            {
                long time = BelnoFen.Utility.MyUtils.getTimeSec();
                if (time - lastSave >= MAX_TIME)
                {
                    Debug.Log("TimerSave");
                    Save(time);
                }
            }

            // The wait comes after the check, so the first check runs as soon as the coroutine
            // starts.
            yield return new WaitForSeconds(MIN_TIME);
        }
    }
}
