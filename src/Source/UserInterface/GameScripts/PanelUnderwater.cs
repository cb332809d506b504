using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// Diving HUD: the oxygen bar while the player is under water, the blue tint while the camera is below the water line,
// and a red pulse while the player chokes.
public class PanelUnderwater : MonoBehaviour
{
    private const float PULSE_ALPHA = 0.6f;
    private const float PULSE_TIME = 0.4f;

    public Slider sliderOxygen;
    public Image imgUnderwaterEffect;
    public Image imgPulseBack;

    void OnEnable()
    {
        Events.instance.AddListener<EventUpdateOxygen>(UpdateOxygenListener);
        UpdateOxygen();
    }

    void OnDisable()
    {
        Events.instance.RemoveListener<EventUpdateOxygen>(UpdateOxygenListener);
    }

    void UpdateOxygenListener(EventUpdateOxygen arg)
    {
        UpdateOxygen();
    }

    private void UpdateOxygen()
    {
        float max = MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_OXYGEN);
        sliderOxygen.value = max > 0 ? MyPlayer.instance.stats.GetStatValue(StatEnum.OXYGEN) / max : 0f;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        imgPulseBack.DOKill();
        imgPulseBack.color = new Color(1f, 0f, 0f, 0f);
        gameObject.SetActive(false);
    }

    public void SetUnderwaterEffect(bool value)
    {
        imgUnderwaterEffect.gameObject.SetActive(value);
    }

    public void DoPulseBack()
    {
        imgPulseBack.DOKill();
        imgPulseBack.color = new Color(1f, 0f, 0f, 0f);
        imgPulseBack.DOFade(PULSE_ALPHA, PULSE_TIME).SetLoops(2, LoopType.Yoyo).Play();
    }
}
