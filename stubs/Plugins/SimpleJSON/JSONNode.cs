// Replacement for SimpleJSON's JSONNode over System.Text.Json: a missing key or index answers an empty node (Count 0, string null).
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		private readonly JsonElement _element;

		internal JSONNode(JsonElement element)
		{
			_element = element;
		}

		public JSONNode this[string key]
		{
			get
			{
				if (_element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(key, out JsonElement value))
				{
					return new JSONNode(value);
				}
				return new JSONNode(default);
			}
		}

		public JSONNode this[int index]
		{
			get
			{
				if (_element.ValueKind == JsonValueKind.Array && index >= 0 && index < _element.GetArrayLength())
				{
					return new JSONNode(_element[index]);
				}
				return new JSONNode(default);
			}
		}

		public int Count
		{
			// Count is 0 for an object here, unlike SimpleJSON, whose JSONObject counts its keys.
			get { return _element.ValueKind == JsonValueKind.Array ? _element.GetArrayLength() : 0; }
		}

		public static implicit operator string(JSONNode node)
		{
			if (node == null)
			{
				return null;
			}
			switch (node._element.ValueKind)
			{
				case JsonValueKind.String:
					return node._element.GetString();
				case JsonValueKind.Undefined:
				case JsonValueKind.Null:
					return null;
				default:
					return node._element.GetRawText();
			}
		}
	}
}
