// Stand-in for Unity's InputField: keeps the text (never null).
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		string current = string.Empty;

		public string text
		{
			get
			{
				return current;
			}
			set
			{
				current = value ?? string.Empty;
			}
		}
	}
}
