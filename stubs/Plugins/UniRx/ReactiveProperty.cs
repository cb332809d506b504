// Replacement for UniRx's reactive properties: a value that tells its subscribers the current value, then each change.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	[Serializable]
	public class ReactiveProperty<T> : IObservable<T>
	{
		[SerializeField] T value;
		readonly Broadcast<T> observers = new Broadcast<T>();

		public ReactiveProperty()
		{
		}

		public ReactiveProperty(T initialValue)
		{
			value = initialValue;
		}

		public T Value
		{
			get { return value; }
			set
			{
				if (!EqualityComparer<T>.Default.Equals(this.value, value))
					SetValueAndForceNotify(value);
			}
		}

		public void SetValueAndForceNotify(T value)
		{
			this.value = value;
			observers.OnNext(value);
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			var subscription = observers.Add(observer);
			observer.OnNext(value);
			return subscription;
		}
	}

	[Serializable]
	public class BoolReactiveProperty : ReactiveProperty<bool>
	{
		public BoolReactiveProperty()
		{
		}

		public BoolReactiveProperty(bool initialValue) : base(initialValue)
		{
		}
	}

	/// <summary>
	/// Only parameterless constructors here and for StringReactiveProperty below; UniRx's versions
	/// also take an initial value.
	/// </summary>
	[Serializable]
	public class IntReactiveProperty : ReactiveProperty<int>
	{
	}

	[Serializable]
	public class StringReactiveProperty : ReactiveProperty<string>
	{
	}
}
