// Stand-in for the Spine runtime (Spine.SkeletonJson): reads the parts of Spine's JSON skeleton export that this
// stand-in keeps: slots (setup color), skins, events, and animations (duration and keyed events).
using System;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Spine
{
	/// <summary>
	/// This class takes no Atlas or AttachmentLoader and has no Scale, unlike Spine's SkeletonJson,
	/// whose constructors take one of them. No bones or attachments are read.
	/// </summary>
	public class SkeletonJson
	{
		public SkeletonData ReadSkeletonData(TextReader reader)
		{
			if (reader == null) throw new ArgumentNullException("reader", "reader cannot be null.");
			SkeletonData data = new SkeletonData();
			using (JsonDocument document = JsonDocument.Parse(reader.ReadToEnd())) {
				JsonElement root = document.RootElement;
				JsonElement map;
				if (root.TryGetProperty("slots", out map)) {
					foreach (JsonElement slotMap in map.EnumerateArray()) {
						// A slot's bone, attachment and blend mode are not read, whereas Spine
						// throws when the slot's bone is not found.
						SlotData slotData = new SlotData(slotMap.GetProperty("name").GetString());
						JsonElement color;
						if (slotMap.TryGetProperty("color", out color)) {
							string hex = color.GetString();
							slotData.r = ToColor(hex, 0);
							slotData.g = ToColor(hex, 1);
							slotData.b = ToColor(hex, 2);
							slotData.a = ToColor(hex, 3);
						}
						data.slots.Add(slotData);
					}
				}
				if (root.TryGetProperty("skins", out map)) {
					// Spine 3 writes skins as an object by name, later versions as an array of named skins.
					if (map.ValueKind == JsonValueKind.Object)
						foreach (JsonProperty skinMap in map.EnumerateObject()) data.skins.Add(new Skin(skinMap.Name));
					else
						foreach (JsonElement skinMap in map.EnumerateArray()) data.skins.Add(new Skin(skinMap.GetProperty("name").GetString()));
				}
				if (root.TryGetProperty("events", out map)) {
					foreach (JsonProperty eventMap in map.EnumerateObject()) {
						EventData eventData = new EventData(eventMap.Name);
						eventData.Int = GetInt(eventMap.Value, "int", 0);
						eventData.Float = GetFloat(eventMap.Value, "float", 0);
						eventData.String = GetString(eventMap.Value, "string", null);
						data.events.Add(eventData);
					}
				}
				// Timelines other than events are scanned only for their key times. Spine builds
				// full timelines from them.
				if (root.TryGetProperty("animations", out map)) {
					foreach (JsonProperty animationMap in map.EnumerateObject())
						data.animations.Add(ReadAnimation(animationMap.Name, animationMap.Value, data));
				}
			}
			return data;
		}

		static Animation ReadAnimation(string name, JsonElement map, SkeletonData data)
		{
			// The duration is the time of the last key of any timeline.
			Animation animation = new Animation(name, LastKeyTime(map));
			JsonElement eventsMap;
			if (map.TryGetProperty("events", out eventsMap)) {
				foreach (JsonElement eventMap in eventsMap.EnumerateArray()) {
					string eventName = eventMap.GetProperty("name").GetString();
					EventData eventData = data.FindEvent(eventName);
					if (eventData == null) throw new Exception("Event not found: " + eventName);
					Event e = new Event(GetFloat(eventMap, "time", 0), eventData);
					e.Int = GetInt(eventMap, "int", eventData.Int);
					e.Float = GetFloat(eventMap, "float", eventData.Float);
					e.String = GetString(eventMap, "string", eventData.String);
					animation.events.Add(e);
				}
			}
			Event[] sorted = new Event[animation.events.Count];
			Array.Copy(animation.events.Items, sorted, sorted.Length);
			Array.Sort(sorted, (x, y) => x.Time.CompareTo(y.Time));
			animation.events.Clear();
			foreach (Event e in sorted) animation.events.Add(e);
			return animation;
		}

		static float LastKeyTime(JsonElement map)
		{
			float last = 0;
			if (map.ValueKind == JsonValueKind.Object) {
				foreach (JsonProperty property in map.EnumerateObject()) {
					if (property.Name == "time" && property.Value.ValueKind == JsonValueKind.Number)
						last = Math.Max(last, property.Value.GetSingle());
					else
						last = Math.Max(last, LastKeyTime(property.Value));
				}
			} else if (map.ValueKind == JsonValueKind.Array) {
				foreach (JsonElement element in map.EnumerateArray()) last = Math.Max(last, LastKeyTime(element));
			}
			return last;
		}

		static float ToColor(string hex, int index)
		{
			if (hex.Length != 8) throw new ArgumentException("Color hexidecimal length must be 8, recieved: " + hex, "hex");
			return int.Parse(hex.Substring(index * 2, 2), NumberStyles.HexNumber) / 255f;
		}

		static int GetInt(JsonElement map, string name, int defaultValue)
		{
			JsonElement value;
			return map.TryGetProperty(name, out value) ? value.GetInt32() : defaultValue;
		}

		static float GetFloat(JsonElement map, string name, float defaultValue)
		{
			JsonElement value;
			return map.TryGetProperty(name, out value) ? value.GetSingle() : defaultValue;
		}

		static string GetString(JsonElement map, string name, string defaultValue)
		{
			JsonElement value;
			return map.TryGetProperty(name, out value) ? value.GetString() : defaultValue;
		}
	}
}
