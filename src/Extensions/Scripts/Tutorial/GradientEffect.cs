using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Tutorial
{
    // The shine laid over a highlighted button: it fades in and out after a delay until it is hidden.
    public class GradientEffect : MonoBehaviour
    {
        public Image GradientImage;

        public void PlayAnimation(float delay, float duration)
        {
            GradientImage.DOKill();
            Color color = GradientImage.color;
            GradientImage.color = new Color(color.r, color.g, color.b, 0f);
            GradientImage.DOFade(1f, duration)
                .SetDelay(delay)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.Linear)
                .SetUpdate(true)
                .Play();
        }

        private void OnDisable()
        {
            GradientImage.DOKill();
        }
    }
}
