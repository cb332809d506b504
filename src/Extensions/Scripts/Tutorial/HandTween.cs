/*
 * Moves the tutorial's pointing hand: SetRotation turns it, and SetTweener places it at an
 * anchored position, picks the tap or hand sprite and can start an endless to-and-fro move toward
 * position plus offset. Each SetTweener kills the earlier tween first, so two moves never run at
 * once, and the move runs on unscaled time, so it goes on while the game is paused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Tutorial
{
    // The tutorial's pointing hand: placed and turned by the step, it moves to and fro by its offset.
    public class HandTween : MonoBehaviour
    {
        public Image HandImage;
        public Sprite HandSprite;
        public Sprite TapSprite;

        public void SetRotation(Vector3 rotation)
        {
            transform.localEulerAngles = rotation;
        }

        public void SetTweener(Vector2 position, Vector2 offset, bool startTween, bool changeSprite)
        {
            RectTransform rectTransform = GetComponent<RectTransform>();
            rectTransform.DOKill();
            rectTransform.anchoredPosition = position;
            HandImage.sprite = changeSprite ? TapSprite : HandSprite;
            if (startTween)
            {
                // Position (100, 0) with offset (0, 20) swings between y 0 and 20, 0.6 s each way.
                rectTransform.DOAnchorPos(position + offset, 0.6f)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(Ease.InOutSine)
                    .SetUpdate(true)
                    .Play();
            }
        }
    }
}
