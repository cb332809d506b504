// Replacement for UniRx's ObservablePointerClickTrigger: a component that streams the pointer clicks it receives while enabled.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
	public class ObservablePointerClickTrigger : MonoBehaviour, IPointerClickHandler
	{
		Broadcast<PointerEventData> clicks;

		public void OnPointerClick(PointerEventData eventData)
		{
			if (clicks != null && isActiveAndEnabled)
				clicks.OnNext(eventData);
		}

		public IObservable<PointerEventData> OnPointerClickAsObservable()
		{
			return new Stream<PointerEventData>(o =>
			{
				if (clicks == null)
					clicks = new Broadcast<PointerEventData>();
				return clicks.Add(o);
			});
		}
	}
}
