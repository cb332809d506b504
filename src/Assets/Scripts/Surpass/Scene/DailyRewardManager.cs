/*
 * Offers one reward a day: Show picks the day's template from ParseObjects by network UTC time and
 * opens the panel, and BtnTakeClick grants it. Taking stores today's date and the next day index
 * in PlayerPrefs, opens RewardPanel with the money and logs an AtomicImplement for the quests when
 * an island scene exists. Show does nothing without network time, with an empty template list or
 * when today is already stored, and BtnTakeClick checks the date again, so a day grants at most
 * once.
 */
using System;
using Survival.Interface.Game.Offer;
using Survival.Obritra;
using UnityEngine;
using UnityEngine.UI;

// The daily login reward: one reward of data/daily_rewards a day, on network time. The days run on while the
// player comes back every day; a missed day, or the end of the list, starts again from the first reward.
public class DailyRewardManager : MonoBehaviour
{
    private const string DayKey = "DailyRewardDay";
    private const string DateKey = "DailyRewardDate";

    public Image RewardIcon;
    public Text RewardAmount;
    public Text DayText;

    private DailyRewardTemplate _reward;
    private int _day;
    private int _today;

    public void Init()
    {
        _reward = null;
        gameObject.SetActive(false);
    }

    public void Show()
    {
        if (!MyNetworkTime.Instance.isNetworkTime)
        {
            return;
        }
        DailyRewardTemplate[] templates = ParseObjects.instance.dailyReward.Templates;
        // Whole days counted from DateTime's zero in UTC, so two days in a row always differ by
        // exactly 1, which the streak check needs.
        _today = (int)(MyNetworkTime.Instance.GetTimeUTC().Ticks / TimeSpan.TicksPerDay);
        int last = PlayerPrefs.GetInt(DateKey, -1);
        if (templates == null || templates.Length == 0 || last == _today)
        {
            return;
        }
        // Only a stored date of yesterday keeps the streak, wrapped by the list length: stored 7
        // with 7 templates gives index 0. Any other gap, or no date (-1), gives 0.
        _day = last == _today - 1 ? PlayerPrefs.GetInt(DayKey, 0) % templates.Length : 0;
        _reward = templates[_day];
        RewardIcon.sprite = _reward.GetIcon();
        RewardAmount.text = _reward.amount.ToString();
        DayText.text = (_day + 1).ToString();
        gameObject.SetActive(true);
    }

    public void BtnTakeClick()
    {
        gameObject.SetActive(false);
        if (_reward == null || PlayerPrefs.GetInt(DateKey, -1) == _today)
        {
            return;
        }
        PlayerPrefs.SetInt(DateKey, _today);
        // The index is stored unwrapped; Show wraps it.
        PlayerPrefs.SetInt(DayKey, _day + 1);
        PlayerPrefs.Save();

        ShopTemplateActionsMoney[] money = { new ShopTemplateActionsMoney("DailyReward", _reward.currency, _reward.amount) };
        RewardPanel.Instance.Show(null, money, null, _reward.currency, new ActionEntityWhereFromDailyReward { Name = "DailyReward" });
        _reward = null;
        if (SceneIsland.instance != null)
        {
            AtomicActionChecker.AddAction(new AtomicImplement
            {
                Position = new Coordinate
                {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = new ActionEntityWhatDaily { Amount = 1 }
            });
        }
    }
}
