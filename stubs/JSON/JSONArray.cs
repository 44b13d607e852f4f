// Stand-in for the JSON object parser (namespace JSON): JSONArray, the values of a JSON array in order.
using System.Collections.Generic;
using System.Text;

namespace JSON
{
	public class JSONArray
	{
		readonly List<JSONValue> values = new List<JSONValue>();

		internal void Add(JSONValue value)
		{
			values.Add(value);
		}

		public int Length
		{
			get { return values.Count; }
		}

		public JSONValue this[int index]
		{
			get { return values[index]; }
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			new JSONValue(this).Write(builder);
			return builder.ToString();
		}

		internal void Write(StringBuilder builder)
		{
			builder.Append('[');
			for (int i = 0; i < values.Count; i++)
			{
				if (i > 0)
				{
					builder.Append(',');
				}
				values[i].Write(builder);
			}
			builder.Append(']');
		}
	}
}
