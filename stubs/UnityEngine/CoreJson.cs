// Stand-in for UnityEngine (engine stand-in): JsonUtility, Unity's JSON of serialized fields
// (public fields and [SerializeField] private ones, no properties), done with Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		sealed class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized)
					.Cast<MemberInfo>().ToList();
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = property.Writable = true;
				return property;
			}
		}

		static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldsOnly(),
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore
		};

		public static string ToJson(object obj)
		{
			return obj == null ? "" : JsonConvert.SerializeObject(obj, s_Settings);
		}

		/// <summary>
		/// Newtonsoft also reads a top-level array or a plain value here, unlike Unity, which
		/// throws unless the JSON represents an object type.
		/// </summary>
		public static T FromJson<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, s_Settings);
		}
	}
}
