/*
 * Applies the player's survival drains once a second through InvokeRepeating and skips the whole
 * tick while a menu is open. After the clock update, the drains run only while the tutorial quest
 * flag is set. Each tick then lowers food, or HP when food is empty. In water it lowers oxygen, or
 * HP when oxygen is empty.
 */
using UnityEngine;

public class StatsCounter : MonoBehaviour
{
    const float WAIT_TIME = 1f;

    public float FoodPerSec = -0.33f;
    public float HungryPerSec = -1f;
    public float OxygenPerSec = -1f;
    public float OxygenHungryPerSec = -5f;
    private float lastHour;

    void Start()
    {
        InvokeRepeating(nameof(UpdateStats), WAIT_TIME, WAIT_TIME);
    }

    void UpdateStats()
    {
        if (MyPlayer.instance.inMenu) return;
        // the world clock: a second of play, and a day when the sky's hour turns over
        MyPlayer.instance.statistic.AddTime((long)WAIT_TIME);
        // A day is counted when the hour falls below the previous tick's hour, for example 23.9
        // followed by 0.1.
        if (TOD_Sky.Instance.Cycle.Hour < lastHour) MyPlayer.instance.statistic.AddDay();
        lastHour = TOD_Sky.Instance.Cycle.Hour;
        if (!MyPlayer.instance.tutorial.tutorialQuest) return;

        // With food at zero or below, HP falls by 1 per tick instead of food draining.
        if (MyPlayer.instance.stats.GetStatValue(StatEnum.FOOD) <= 0)
        {
            MyPlayer.instance.AddHP(HungryPerSec * WAIT_TIME,true);
        }
        else
        {
            //Для туториала с едой
            if (MyPlayer.instance.tutorial.EnergyQuestTutorialStep < Survival.Interface.Game.Tutorial.EnergyQuestTutorialStep.STEP4)
            {
                var foodLevel = MyPlayer.instance.stats.GetStatValue(StatEnum.FOOD) / MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_FOOD);
                // During the early energy tutorial, food stops draining at or below a quarter of
                // max; for example 25 of 100 holds.
                if (foodLevel > 0.25)
                    MyPlayer.instance.AddFood(FoodPerSec * WAIT_TIME);
            }
            else {
                MyPlayer.instance.AddFood(FoodPerSec * WAIT_TIME);
            }
        }



        if (UserControlPerson.instance.m_Character.inWater)
        {
            // Without oxygen, the underwater panel pulses and HP drops by 5 per tick.
            if (MyPlayer.instance.stats.GetStatValue(StatEnum.OXYGEN) <= 0)
            {
                SceneController.instance.UnderwaterPanel.DoPulseBack();
                MyPlayer.instance.AddHP(OxygenHungryPerSec * WAIT_TIME, true);
            }
            else
                MyPlayer.instance.AddOxygen(OxygenPerSec * WAIT_TIME);
        }
    }
}
