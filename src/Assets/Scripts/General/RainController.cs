/*
 * Moves a rain particle emitter along with the player and blends rain intensity, fog range and
 * rain sound every physics step. Emission and volume follow a smoothed intensity that drops to
 * zero while the roof check reports cover. That check is a coroutine started when rain begins and
 * stopped when rain fades without cover, so cover is only re-checked while the rain flag is set.
 */
using System.Collections;
using UnityEngine;

public class RainController : MonoBehaviour
{
    private const float IntensityMax = 2000;

    [Range(0, IntensityMax)]
    public float Intensity;
    public Transform Player;
    [HideInInspector]
    public float intensity;

    public AverageFPS AFPS;
    public float FogRange;

    public MySound sndRain;
    private ParticleSystem ps;
    private bool roof;
    private float ChechRoofDist = 15.5f;
    private bool rain;

    void Start()
    {
        ps = transform.GetChild(0).GetComponent<ParticleSystem>();

        FogRange = 1f;
        AFPS.RangeFog = 1f;
    }
   
    void FixedUpdate()
    {
        // Lerping by deltaTime/5 closes about a fifth of the gap per second. Under cover,
        // intensity drops straight to zero.
        intensity = roof ? 0f : Mathf.Lerp(intensity, Intensity, Time.deltaTime / 5f);

        if (MyGameManager.fog)
        {
            AFPS.RangeFog = Mathf.Lerp(AFPS.RangeFog, FogRange, Time.deltaTime / 5f);
            AFPS.UpdateFog();
        }

        // The emitter sits 10 units above and 5 behind the player and turns with the player's yaw
        // only.
        transform.position = Player.position + Vector3.up * 10 + Player.forward * -5;
        transform.rotation = Quaternion.Euler(0, Player.eulerAngles.y, 0);

        var em = ps.emission;
        if (intensity > 10)
        {
            // Volume scales linearly with intensity; for example 1000 out of 2000 gives half
            // volume.
            sndRain.localVolume = 1f * (intensity / IntensityMax);
            sndRain.audio.volume = MySound.volume * sndRain.localVolume;
            em.rate = intensity;
            if (!rain && !roof)
            {
                sndRain.play(0f);
                rain = true;
                StartCoroutine(RoofCheck());
            }
        }
        else
        {
            // Under cover the rain flag and the roof coroutine stay alive, so rain can build again
            // once cover ends.
            if (rain && !roof)
            {
                sndRain.localVolume = 0;
                sndRain.stop();
                rain = false;
                StopAllCoroutines();
            }

            em.rate = 0f; 
        }
    }

    IEnumerator RoofCheck()
    {
        while (true)
        {
            // Casts upward for 15.5 units, starting 15.5 units above the player. Being in water
            // also counts as cover.
            roof = Physics.Raycast(Player.position + Vector3.up * ChechRoofDist, Vector3.up, ChechRoofDist);

            if (!roof)
            {
                roof = UserControlPerson.instance.m_Character.inWater;
            }

            yield return new WaitForSeconds(1);
        }
    }
}
