// Replacement for UniRx's ReactiveCollection: the game only uses it as a collection (no change streams are subscribed).
using System;
using System.Collections.ObjectModel;

namespace UniRx
{
	/// <summary>
	/// Has no change streams, unlike UniRx's ReactiveCollection, which reports adds, removes and
	/// replaces.
	/// </summary>
	[Serializable]
	public class ReactiveCollection<T> : Collection<T>
	{
	}
}
