/*
 * Fades its Image in over 0.5 seconds, fades it out over 1.5 seconds, and then deactivates the
 * object. Show restarts the cycle from transparent. The fade runs in Update, so it advances only
 * while the object is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.PlayerAttacked
{
    public class PanelPlayerAttackedImage : MonoBehaviour
    {
        const float TIME_SHOW = 0.5f;
        const float TIME_HIDE = 1.5f;

        static Color HIDE_COLOR = new Color(1,1,1,0);
        static Color SHOW_COLOR = new Color(1,1,1,1);

        /// <summary>
        /// Image and RectTransform are looked up on first access and cached.
        /// </summary>
        Image _img;
        public Image img
        {
            get
            {
                if (_img == null)
                {
                    _img = GetComponent<Image>();
                }
                return _img;
            }
        }

        RectTransform _rect;
        public RectTransform rect
        {
            get
            {
                if (_rect == null)
                {
                    _rect = GetComponent<RectTransform>();
                }
                return _rect;
            }
        }

        float time = 0;
        bool showing = true;

        public void Show()
        {
            time = 0;
            showing = true;
            img.color = HIDE_COLOR;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void Update()
        {
            if (showing)
            {
                // Lerp clamps its factor to 1. Example: at time 0.25 the alpha is 0.5, and past
                // 0.5 s the factor stays 1 until the fade-out starts.
                img.color = Color.Lerp(HIDE_COLOR,SHOW_COLOR,time/TIME_SHOW);
                if (time > TIME_SHOW)
                {
                    time = 0;
                    showing = false;
                }
            }
            else
            {
                img.color = Color.Lerp(SHOW_COLOR, HIDE_COLOR,time / TIME_HIDE);
                if (time > TIME_HIDE)
                {
                    Hide();
                }
            }
            // Added after the colour is applied, so the first frame after Show draws fully
            // transparent.
            time += Time.deltaTime;
        }




    }
}
