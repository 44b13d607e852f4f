// Stand-in for the JSON object parser (namespace JSON): JSONValue, one value of the kinds in src/JSON/JSONEnums.cs JSONValueType.
using System.Globalization;
using System.Text;

namespace JSON
{
	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public string Str { get; private set; }
		public double Number { get; private set; }
		public JSONObject Obj { get; private set; }
		public JSONArray Array { get; private set; }
		public bool Boolean { get; private set; }

		public JSONValue(JSONValueType type)
		{
			Type = type;
		}

		public JSONValue(string str)
		{
			Type = JSONValueType.String;
			Str = str;
		}

		public JSONValue(double number)
		{
			Type = JSONValueType.Number;
			Number = number;
		}

		public JSONValue(JSONObject obj)
		{
			Type = obj == null ? JSONValueType.Null : JSONValueType.Object;
			Obj = obj;
		}

		public JSONValue(JSONArray array)
		{
			Type = array == null ? JSONValueType.Null : JSONValueType.Array;
			Array = array;
		}

		public JSONValue(bool boolean)
		{
			Type = JSONValueType.Boolean;
			Boolean = boolean;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			Write(builder);
			return builder.ToString();
		}

		internal void Write(StringBuilder builder)
		{
			switch (Type)
			{
				case JSONValueType.Object:
					builder.Append(Obj.ToString());
					break;
				case JSONValueType.Array:
					Array.Write(builder);
					break;
				case JSONValueType.String:
					WriteString(Str, builder);
					break;
				case JSONValueType.Number:
					builder.Append(Number.ToString("R", CultureInfo.InvariantCulture));
					break;
				case JSONValueType.Boolean:
					builder.Append(Boolean ? "true" : "false");
					break;
				default:
					builder.Append("null");
					break;
			}
		}

		internal static void WriteString(string str, StringBuilder builder)
		{
			builder.Append('"');
			foreach (char c in str)
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							builder.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							builder.Append(c);
						}
						break;
				}
			}
			builder.Append('"');
		}
	}
}
