// Stand-in for the JSON object parser (namespace JSON): JSONValue, one parsed value (string, number, bool, object, array or null).
using System.Globalization;
using System.Text;

namespace JSON
{
	public class JSONValue
	{
		// A string, double, bool, JSONObject, JSONArray or null (JSON null).
		readonly object value;

		internal JSONValue(object value)
		{
			this.value = value;
		}

		/// <summary>The object this value holds, or null when it holds something else.</summary>
		public JSONObject Obj
		{
			get { return value as JSONObject; }
		}

		/// <summary>The array this value holds, or null when it holds something else.</summary>
		public JSONArray Array
		{
			get { return value as JSONArray; }
		}

		/// <summary>A string's own text; null for JSON null; for any other value its JSON text.</summary>
		internal string Text
		{
			get { return value == null ? null : value as string ?? ToString(); }
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			Write(builder);
			return builder.ToString();
		}

		internal void Write(StringBuilder builder)
		{
			if (value == null)
			{
				builder.Append("null");
			}
			else if (value is string)
			{
				WriteString((string)value, builder);
			}
			else if (value is double)
			{
				builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is bool)
			{
				builder.Append((bool)value ? "true" : "false");
			}
			else if (value is JSONArray)
			{
				((JSONArray)value).Write(builder);
			}
			else
			{
				builder.Append(value.ToString());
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
