// Stand-in for Unity's Component and Behaviour: a part of a GameObject; Behaviour's enabled sends OnEnable/OnDisable.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, enableSent;

		internal override string GetName()
		{
			return ReferenceEquals(go, null) ? base.GetName() : go.name;
		}

		internal override void SetName(string value)
		{
			if (!ReferenceEquals(go, null))
			{
				go.name = value;
			}
		}

		internal virtual bool IsEnabled
		{
			get { return true; }
		}

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.tr; }
		}

		/// <summary>
		/// Here and in CompareTag any string is taken or compared, where Unity throws for a tag
		/// that is not defined.
		/// </summary>
		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public bool CompareTag(string value)
		{
			return go.tag == value;
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return go.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return go.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return go.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		internal override bool IsEnabled
		{
			get { return enabledValue; }
		}

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value != enabledValue)
				{
					enabledValue = value;
					EngineLoop.EnabledChanged(this);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && go != null && go.activeInHierarchy; }
		}
	}
}
