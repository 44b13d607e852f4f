// Stand-in for the JSON object parser (namespace JSON): JSONSerialize, JSON object text into a new object's public fields.
using System;
using System.Globalization;
using System.Reflection;

namespace JSON
{
	public static class JSONSerialize
	{
		/// <summary>
		/// Makes a T and sets each public field named by a key of the JSON object: a string field gets a string's
		/// text or the JSON text of any other value ("id": 3 gives "3"), an enum field the named member, other
		/// fields the value converted to their type; JSON null sets null. Fields without a key keep their initial value. Null when the
		/// text is not a JSON object.
		/// </summary>
		public static T Deserialize<T>(string json)
		{
			JSONObject obj = JSONObject.Parse(json);
			if (obj == null)
			{
				return default(T);
			}
			T result = (T)Activator.CreateInstance(typeof(T));
			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				JSONValue value;
				if (!obj.TryGetValue(field.Name, out value))
				{
					continue;
				}
				string text = value.Text;
				if (text == null)
				{
					field.SetValue(result, null);
				}
				else if (field.FieldType == typeof(string))
				{
					field.SetValue(result, text);
				}
				else if (field.FieldType.IsEnum)
				{
					field.SetValue(result, Enum.Parse(field.FieldType, text, true));
				}
				else
				{
					field.SetValue(result, Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture));
				}
			}
			return result;
		}
	}
}
