/*
 * Swaps six-sided skybox texture sets as the TOD_Sky cycle hour crosses phase boundaries. Start
 * works out the phase, applies it instantly, and loads the evening set into the material's "1"
 * texture slots once. Update recomputes the phase every frame and calls SetTimeOfDay only when it
 * changes. Each phase loads the Day or Night set into the first slots. It then sets the material's
 * _Blend float to its end value, or tweens it there over _swapDuration seconds.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SkyboxSwap : MonoBehaviour
{
    public Material SkyboxMaterial;
    public List<Texture> DayTextures = new List<Texture>();
    public List<Texture> NightTextures = new List<Texture>();
    public List<Texture> EveningTextures = new List<Texture>();
    private TimeOfDay _timeOfDay;
    public float _swapDuration = 30f;
    
    /// <summary>
    /// Phase boundaries are in hours. Each phase is an open interval between them.
    /// </summary>
    private float _morningStart = 5f;
    private float _dayStart     = 7f;
    private float _eveningStart = 17f;
    private float _nightStart   = 19f;
    
    public void Start()
    {
        TimeOfDay timeOfDayLocal = UpdateTimeOfDay();
        
        SetTimeOfDay(timeOfDayLocal, true);
        
        // only once
        SetMaterialEveningTexture(EveningTextures);
    }
    
    public void Update()
    {
        TimeOfDay timeOfDayLocal = UpdateTimeOfDay();
        if (timeOfDayLocal != _timeOfDay)
        {
            SetTimeOfDay(timeOfDayLocal);
        }
    }
    
    private TimeOfDay UpdateTimeOfDay()
    {
        // All comparisons are strict, so an hour of exactly 0, 5, 7, 17 or 19 falls through to the
        // Day default. For example, hour 19.0 returns Day, and the next frame above 19 returns
        // Night.
        if (TOD_Sky.Instance.Cycle.Hour > _morningStart && TOD_Sky.Instance.Cycle.Hour < _dayStart)
        {
            return TimeOfDay.Morning;
        }
            
        if (TOD_Sky.Instance.Cycle.Hour > _dayStart && TOD_Sky.Instance.Cycle.Hour < _eveningStart)
        {
            return TimeOfDay.Day;
        }
        
        if (TOD_Sky.Instance.Cycle.Hour > _eveningStart && TOD_Sky.Instance.Cycle.Hour < _nightStart)
        {
            return TimeOfDay.Evening;
        }
        
        if (TOD_Sky.Instance.Cycle.Hour > _nightStart && TOD_Sky.Instance.Cycle.Hour < 24 ||
            TOD_Sky.Instance.Cycle.Hour > 0 && TOD_Sky.Instance.Cycle.Hour < _morningStart)
        {
            return TimeOfDay.Night;
        }

        return TimeOfDay.Day;
    }

    private void SetTimeOfDay(TimeOfDay timeOfDay, bool instant = false)
    {
        _timeOfDay = timeOfDay;
        // Day and Night push _Blend from 1 down to 0, while Evening and Morning push it from 0 up
        // to 1. Evening reloads DayTextures and Morning reloads NightTextures. DOKill stops any
        // running blend tween first.
        switch (timeOfDay)
        {
            case TimeOfDay.Day:
                SetMaterialTexture(DayTextures);
                SkyboxMaterial.DOKill();
                SkyboxMaterial.SetFloat("_Blend", 1);
                if (instant)
                {
                    SkyboxMaterial.SetFloat("_Blend", 0);
                }
                else
                {
                    // The tween is linear over _swapDuration seconds, 30 by default.
                    SkyboxMaterial.DOFloat(0, "_Blend", _swapDuration).SetEase(Ease.Linear);
                }
                break;
            
            case TimeOfDay.Night:
                SetMaterialTexture(NightTextures);
                SkyboxMaterial.SetFloat("_Blend", 1);
                SkyboxMaterial.DOKill();
                if (instant)
                {
                    SkyboxMaterial.SetFloat("_Blend", 0);
                }
                else
                {
                    SkyboxMaterial.DOFloat(0, "_Blend", _swapDuration).SetEase(Ease.Linear);
                }
                break;
                
            case TimeOfDay.Evening:
                SkyboxMaterial.DOKill();
                SkyboxMaterial.SetFloat("_Blend", 0);
                SetMaterialTexture(DayTextures);
                if (instant)
                {
                    SkyboxMaterial.SetFloat("_Blend", 1);
                }
                else
                {
                    SkyboxMaterial.DOFloat(1, "_Blend", _swapDuration).SetEase(Ease.Linear);
                }
                break;
            
            case TimeOfDay.Morning:
                SkyboxMaterial.DOKill();
                SkyboxMaterial.SetFloat("_Blend", 0);
                SetMaterialTexture(NightTextures);
                if (instant)
                {
                    SkyboxMaterial.SetFloat("_Blend", 1);
                }
                else
                {
                    SkyboxMaterial.DOFloat(1, "_Blend", _swapDuration).SetEase(Ease.Linear);
                }
                break;
        }
    }
    
    private void SetMaterialTexture(List<Texture> texturesToSwap)
    {
        // The list needs at least six textures in the order front, back, left, right, up, down; a
        // shorter list throws ArgumentOutOfRangeException.
        SkyboxMaterial.SetTexture("_FrontTex", texturesToSwap[0]);
        SkyboxMaterial.SetTexture("_BackTex", texturesToSwap[1]);
        SkyboxMaterial.SetTexture("_LeftTex", texturesToSwap[2]);
        SkyboxMaterial.SetTexture("_RightTex", texturesToSwap[3]);
        SkyboxMaterial.SetTexture("_UpTex", texturesToSwap[4]);
        SkyboxMaterial.SetTexture("_DownTex", texturesToSwap[5]);
    }
    
    private void SetMaterialEveningTexture(List<Texture> texturesToSwap)
    {
        // Same order and length rule as SetMaterialTexture, but these go into the material's "1"
        // slots.
        SkyboxMaterial.SetTexture("_FrontTex1", texturesToSwap[0]);
        SkyboxMaterial.SetTexture("_BackTex1", texturesToSwap[1]);
        SkyboxMaterial.SetTexture("_LeftTex1", texturesToSwap[2]);
        SkyboxMaterial.SetTexture("_RightTex1", texturesToSwap[3]);
        SkyboxMaterial.SetTexture("_UpTex1", texturesToSwap[4]);
        SkyboxMaterial.SetTexture("_DownTex1", texturesToSwap[5]);
    }
    
    public enum TimeOfDay
    {
        Day,
        Night,
        Evening,
        Morning
    }
}
