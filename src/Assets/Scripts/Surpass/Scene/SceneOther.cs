/*
 * Publishes a static instance in Awake and initializes the rate-us, share, daily reward,
 * wait-loading and big system message components.
 */
using UnityEngine;

public class SceneOther : MonoBehaviour {
    public static SceneOther instance;
    public PanelRateUs panelRateUs;
    public PanelShare panelShare;
    public DailyRewardManager dailyRewardManager;
    public PanelWaitLoading panelWaitLoading;
    public PanelBigSystemMsg panelBigSystemMsg;
    public PanelAdmin panelAdmin;

    void Awake()
    {
        instance = this;
        panelRateUs.Init();
        panelShare.Init();
        dailyRewardManager.Init();
        panelWaitLoading.Init();
        panelBigSystemMsg.Init();

    }

}
