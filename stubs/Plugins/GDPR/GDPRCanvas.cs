// Replacement for the GDPR consent dialog: asks once with Accept/Decline buttons, keeps the answer in PlayerPrefs, then calls back.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GFM.GDPR
{
	public class GDPRCanvas : MonoBehaviour
	{
		private static GDPRCanvas _instance;

		private GameObject _dialog;
		private Text _state;
		private Action _onClosed;

		public static GDPRCanvas instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<GDPRCanvas>();
				}
				if (_instance == null)
				{
					_instance = new GameObject("GDPRCanvas").AddComponent<GDPRCanvas>();
				}
				return _instance;
			}
		}

		public void Init()
		{
			if (_dialog != null)
			{
				return;
			}
			DontDestroyOnLoad(gameObject);
			if (GetComponent<Canvas>() == null)
			{
				gameObject.AddComponent<Canvas>();
			}
			_dialog = new GameObject("Dialog");
			_dialog.transform.SetParent(transform, false);
			_state = AddChild("Message").AddComponent<Text>();
			AddButton("Accept", true);
			AddButton("Decline", false);
			_dialog.SetActive(false);
		}

		public void Show(bool always, Action onClosed)
		{
			Init();
			if (!always && Settings.ConsentIsSelect)
			{
				onClosed?.Invoke();
				return;
			}
			_onClosed = onClosed;
			string answer = !Settings.ConsentIsSelect ? "not given yet" : PlayerPrefs.GetInt(Settings.ConsentKey) == 1 ? "accepted" : "declined";
			_state.text = "May we use your data to show personalised ads? Your answer: " + answer;
			_dialog.SetActive(true);
		}

		private void Answer(bool accepted)
		{
			PlayerPrefs.SetInt(Settings.ConsentKey, accepted ? 1 : 0);
			PlayerPrefs.Save();
			_dialog.SetActive(false);
			Action onClosed = _onClosed;
			_onClosed = null;
			onClosed?.Invoke();
		}

		private GameObject AddChild(string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(_dialog.transform, false);
			return child;
		}

		private void AddButton(string name, bool accepted)
		{
			GameObject button = AddChild(name);
			button.AddComponent<Text>().text = name;
			button.AddComponent<Button>().onClick.AddListener(() => Answer(accepted));
		}
	}
}
