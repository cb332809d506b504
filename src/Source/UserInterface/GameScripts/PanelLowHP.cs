/*
 * Fades an image in and out with a one-second half-cycle, with its strength scaled by the fraction
 * of HP the player has lost.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.LowHP
{
    public class PanelLowHP : MonoBehaviour
    {
        private const float TIME = 1f;

        private static Color HIDE_COLOR = new Color(1f, 1f, 1f, 0f);
        private static Color SHOW_COLOR = new Color(1f, 1f, 1f, 1f);

        public Image img;

        private float range;
        private float time;
        private bool show = true;

        // Update is called once per frame
        void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        private void OnUpdate(float dt)
        {
            // Missing-HP fraction: 25 of 100 HP gives range 0.75, and full HP gives 0, so the
            // image stays invisible.
            range = 1f - MyPlayer.instance.stats.GetStatValue(StatEnum.HP)/MyPlayer.instance.stats.GetStatValue(StatEnum.MAX_HP);

            time += dt;

            // Each time TIME passes the fade direction flips, so one full fade-out-and-in cycle
            // takes two seconds.
            if (time > TIME)
            {
                time = 0;
                show = !show;
            }
        
            if (show)
            {
                // Multiplying a Color scales all four channels, so at range 0.75 the peak colour
                // is (0.75, 0.75, 0.75, 0.75) and not just a dimmer alpha.
                img.color = Color.Lerp(SHOW_COLOR * range, HIDE_COLOR * range, time/TIME);
            }
            else
            {
                img.color = Color.Lerp(HIDE_COLOR * range, SHOW_COLOR * range, time/TIME);
            }
        }
    }
}
