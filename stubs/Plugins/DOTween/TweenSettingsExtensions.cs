// Replacement for DOTween (DG.Tweening): the chained settings of a tween.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.unscaled = isIndependentUpdate;
			return t;
		}

		/// <summary>
		/// This stub does nothing here; DOTween marks the tween so it can be pooled and reused once
		/// killed.
		/// </summary>
		public static T SetRecyclable<T>(this T t) where T : Tween
		{
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			t.playing = true;
			return t;
		}

		public static Tweener From(this Tweener t)
		{
			t.MakeFrom();
			return t;
		}

		public static Tweener SetLookAt(this Tweener t, float lookAhead)
		{
			t.lookAhead = lookAhead;
			return t;
		}
	}
}
