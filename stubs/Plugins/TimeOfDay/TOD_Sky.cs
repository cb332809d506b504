// Stand-in for Time of Day's TOD_Sky: draws no sky; its Cycle.Hour advances with game time (a day lasts DayLengthInMinutes).
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
	private static TOD_Sky _instance;

	public float DayLengthInMinutes = 30f;
	public TOD_CycleParameters Cycle = new TOD_CycleParameters();

	public static TOD_Sky Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<TOD_Sky>();
			}
			if (_instance == null)
			{
				_instance = new GameObject("TOD_Sky").AddComponent<TOD_Sky>();
			}
			return _instance;
		}
	}

	private void Update()
	{
		Cycle.Hour = Mathf.Repeat(Cycle.Hour + Time.deltaTime * 24f / (DayLengthInMinutes * 60f), 24f);
	}
}
