// Stand-in for Unity's Text: keeps the string (never null).
namespace UnityEngine.UI
{
	public class Text : Graphic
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
