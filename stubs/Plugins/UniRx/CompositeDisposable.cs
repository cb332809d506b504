// Replacement for UniRx's CompositeDisposable: holds subscriptions and ends them all on Clear.
using System;
using System.Collections.Generic;

namespace UniRx
{
	public sealed class CompositeDisposable
	{
		readonly List<IDisposable> items = new List<IDisposable>();

		internal void Add(IDisposable item)
		{
			items.Add(item);
		}

		public void Clear()
		{
			var all = items.ToArray();
			items.Clear();
			foreach (var item in all)
				item.Dispose();
		}
	}
}
