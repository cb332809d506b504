/*
 * Static helpers that turn game moments such as tutorial steps, purchases, quests, ads, roulette
 * spins and dinosaur actions into analytics events. Most reporters only pick a fixed category and
 * labels and pass them to one of the two LogEvent overloads. Those overloads write a debug line
 * through MyDebug, then send the event with AppMetrica as a category name plus a parameter
 * dictionary. The three-string overload nests one level and the four-string overload nests two, so
 * callers choose the shape by how many labels they pass. The first-launch pair also reads and
 * clears flags on MyGameManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class Analytics
{
    public static void StartSession()
    {
    }

    public static void EndSession()
    {
    }

    public static void LaunchApp()
    {
        Balance.noAdsTestAB = false;
    }
    public static void FirstLaunchBegin()
    {
        // One-shot guard: the flag is cleared before logging, so later calls return early while it
        // stays false, and the retention event goes out once.
        if (!MyGameManager.firstLaunchBegin) return;
        MyGameManager.firstLaunchBegin = false;
        LogEvent("Retention", "First_play", "Begin");
    }
    public static void FirstLaunchComplete()
    {
        if (!MyGameManager.firstLaunchComplete) return;
        MyGameManager.firstLaunchComplete = false;
        LogEvent("Retention", "First_play", "Complete");
    }
    public static void TutorialSkip()
    {
        LogEvent("Tutorial", "SKIP", "SKIP");
    }

    public static void StartTutorialStep(int step)
    {
        // The step number is folded into the key, so step 3 gives category Tutorial with {Step_3:
        // Start}; the other tutorial reporters do the same under their own categories.
        LogEvent("Tutorial", $"Step_{step}", "Start");
    }

    public static void StartAppleTutorialStep(int step)
    {
        LogEvent("TutorialFindApple", $"Step_{step}", "Start");
    }

    public static void StartEnergyTutorialStep(int step)
    {
        LogEvent("TutorialEatApple", $"Step_{step}", "Start");
    }


    public static void StartRopeTutorialStep(int step)
    {
        LogEvent("TutorialRope", $"Step_{step}", "Start");
    }

    public static void StartBonfireTutorialStep(int step)
    {
        LogEvent("TutorialBonfire", $"Step_{step}", "Start");
    }

    public static void StartDinoTutorialStep(int step)
    {
        LogEvent("TutorialDino", $"Step_{step}", "Start");
    }

    public static void StartHuntTutorialStep(int step)
    {
        LogEvent("TutorialHunt", $"Step_{step}", "Start");
    }

    public static void EndAppleTutorialStep()
    {
        LogEvent("TutorialFindApple", $"End", "End");
    }
    public static void EndEnergyTutorialStep()
    {
        LogEvent("TutorialEatApple", $"End", "End");
    }
    public static void EndRopeTutorialStep()
    {
        LogEvent("TutorialRope", $"End", "End");
    }
    public static void EndBonfireTutorialStep()
    {
        LogEvent("TutorialBonfire", $"End", "End");
    }

    public static void EndDinoTutorialStep()
    {
        LogEvent("TutorialDino", $"End", "End");
    }

    public static void EndHuntTutorialStep()
    {
        LogEvent("TutorialHunt", $"End", "End");
    }

    public static void RateUs(int star)
    {
        // The star count appears in both key and value: star 4 sends Rate Us with {Star 4: 4}.
        LogEvent("Rate Us", "Star " + star, star.ToString());
    }

    public static void SetDifficult(Difficult diff)
    {
        LogEvent("Game", "Difficult", diff.ToString());
    }

    public static void ResourceEvent(ShopTemplate template, string place)
    {
        // A null template is dropped without any event being sent.
        if (template == null)
        {
            return;
        }

        Purchase("From Gold", place, template.GetNameNotLocalization());
    }

    public static void BuyInapp(string name)
    {
        Purchase("Inapp", name);
    }

    public static void BuyOffer(string name)
    {
        Purchase("Offer", name);
    }

    public static void Purchase(string eventCategory, string receipt)
    {
        LogEvent("Purchases", eventCategory, receipt);
    }

    public static void Purchase(string eventCategory, string eventAction, string eventLabel)
    {
        // Routes to the nested overload: Purchase("From Gold", place, name) sends Purchases with
        // {From Gold: {place: name}}.
        LogEvent("Purchases", eventCategory, eventAction, eventLabel);
    }

    public static void QuestStart(string questName)
    {
        LogEvent("Quest", "Start", questName);
    }

    public static void QuestComplete(string questName)
    {
        LogEvent("Quest", "Complete", questName);
    }

    public static void PurchaseError(string eventCategory, string receipt)
    {
        LogEvent("Purchase Error", eventCategory, receipt);
    }

    public static void ShowAds(string eventCategory, string eventLabel)
    {
        LogEvent("ADS", eventCategory, eventLabel);
    }

    public static void OfferStatistic(string eventCategory, string eventLabel)
    {
        LogEvent("Offer", eventCategory, eventLabel);
    }

    public static void SpinRoulette(Currency currency, int count)
    {
        // Any currency other than GOLD is labelled Crystal.
        string label = (currency == Currency.GOLD) ? "Gold" : "Crystal";
        string amout = $"{count} times";
        // Calling with GOLD and 3 sends Roulette with {Gold: {Spin: 3 times}}.
        LogEvent("Roulette", label, "Spin", amout);
    }

    public static void RouletteAwards(Currency currency, RouletteAwards crash)
    {
        string label = (currency == Currency.GOLD) ? "Gold" : "Crystal";

        // One event is sent per dropped item and per dropped currency amount, so a drop of two
        // items and one currency produces three events.
        foreach (ShopTemplateActionsItems item in crash.items)
        {
            LogEvent("Roulette Drop", label, item.name, item.amount.ToString());
        }
        foreach (ShopTemplateActionsMoney money in crash.moneys)
        {
            LogEvent("Roulette Drop", label, money.currency.ToString(), money.amount.ToString());
        }
    }


    public static void DinoTame(string name)
    {
        LogEvent("Dinosaurs", "Tame", name);
    }

    public static void DinoResurrect(string name)
    {
        LogEvent("Dinosaurs", "Resurrect", name);
    }

    public static void DinoColor(string name, NPCColorEnum color)
    {
        LogEvent("Dinosaurs", "Color", name, $"{color}");
    }

    public static void PushOpen(string name)
    {
        LogEvent("Push", "Open", name);
    }

    public static void PromohubAds(string key)
    {
        LogEvent("PromoHub", "Ads", key);
    }

    public static void LogEvent(string eventCategory, string eventAction, string eventLabel)
    {
        MyDebug.Log("LogEvent: " + eventCategory + " " + eventAction + " " + eventLabel);
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        // The dictionary has a single entry, so eventAction becomes the parameter name and
        // eventLabel its value; Add cannot meet a duplicate key here.
        eventParameters.Add(eventAction, eventLabel);
        AppMetrica.Instance.ReportEvent(eventCategory, eventParameters);
    }
    public static void LogEvent(string eventCategory, string eventAction, string eventLabel, string eventSubLabel)
    {
        MyDebug.Log("LogEvent: " + eventCategory + " " + eventAction + " " + eventLabel + " " + eventSubLabel);

        // The label and sub-label form an inner dictionary that becomes the value of eventAction
        // in the outer one, giving {action: {label: subLabel}} under the category.
        Dictionary<string, object> eventActionParam = new Dictionary<string, object>();
        eventActionParam.Add(eventLabel, eventSubLabel);
        
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add(eventAction, eventActionParam);
        AppMetrica.Instance.ReportEvent(eventCategory, eventParameters);
    }

    public static void TestEvent()
    {
        LogEvent("TEST","TEST","TEST");
    }
}
