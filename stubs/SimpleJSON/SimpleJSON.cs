// Stand-in for the SimpleJSON package (outside code, not served by any registry): a small working
// replacement with only the members the game's scripts use. System.Text.Json does the parsing.
// Reading a missing key or index gives a placeholder node that compares equal to null, reads as 0 / null,
// and adds itself to its parent when a value is set on it (so `obj["new"].AsInt = 5` adds the key).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}

	public abstract class JSONNode
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public virtual JSONNode this[string aKey]
		{
			get { return new JSONLazy(this, aKey, -1); }
			set { }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return new JSONLazy(this, null, aIndex); }
			set { }
		}

		public virtual int Count { get { return 0; } }

		// the text of a value (numbers as written); null for a missing key, a JSON null or a container
		public virtual string Value
		{
			get { return null; }
			set { }
		}

		internal virtual bool IsNull { get { return false; } }

		internal virtual void SetNumber(string aText) { }

		internal abstract void WriteTo(Utf8JsonWriter aWriter);

		static double Num(string aText)
		{
			double d;
			return double.TryParse(aText, NumberStyles.Float, Inv, out d) ? d : 0;
		}

		public int AsInt
		{
			get
			{
				int i;
				return int.TryParse(Value, NumberStyles.Integer, Inv, out i) ? i : (int)Num(Value);
			}
			set { SetNumber(value.ToString(Inv)); }
		}

		public long AsLong
		{
			get
			{
				long l;
				return long.TryParse(Value, NumberStyles.Integer, Inv, out l) ? l : (long)Num(Value);
			}
			set { SetNumber(value.ToString(Inv)); }
		}

		public float AsFloat
		{
			get { return (float)Num(Value); }
			set { SetNumber(value.ToString("R", Inv)); }
		}

		public double AsDouble
		{
			get { return Num(Value); }
			set { SetNumber(value.ToString("R", Inv)); }
		}

		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		public override string ToString()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					WriteTo(w);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
				return null;
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
				return FromElement(doc.RootElement);
		}

		static JSONNode FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				JSONClass c = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject())
					c[p.Name] = FromElement(p.Value);
				return c;
			case JsonValueKind.Array:
				JSONArray a = new JSONArray();
				foreach (JsonElement item in e.EnumerateArray())
					a[a.Count] = FromElement(item);
				return a;
			case JsonValueKind.String:
				return new JSONData(e.GetString(), JSONData.Kind.String);
			case JsonValueKind.Number:
				return new JSONData(e.GetRawText(), JSONData.Kind.Number);
			case JsonValueKind.True:
			case JsonValueKind.False:
				return new JSONData(e.GetRawText(), JSONData.Kind.Bool);
			default:
				return new JSONData(null, JSONData.Kind.Null);
			}
		}

		// what a container keeps when given a value: a missing-key placeholder or C# null becomes a JSON null
		internal static JSONNode Stored(JSONNode aNode)
		{
			JSONLazy lazy = aNode as JSONLazy;
			if (lazy is object)
				aNode = lazy.Real;
			return aNode is null ? new JSONData(null, JSONData.Kind.Null) : aNode;
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s, s == null ? JSONData.Kind.Null : JSONData.Kind.String);
		}

		public static implicit operator string(JSONNode d)
		{
			return d is null ? null : d.Value;
		}

		// a missing key and a JSON null both compare equal to null; a string compares with the value's text
		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			string bs = b as string;
			if (bs != null)
				return a is object && a.Value == bs;
			bool aNull = a is null || a.IsNull;
			JSONNode bn = b as JSONNode;
			bool bNull = b is null || (bn is object && bn.IsNull);
			return aNull && bNull;
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class JSONClass : JSONNode
	{
		List<string> keys = new List<string>();
		Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode n;
				if (aKey != null && items.TryGetValue(aKey, out n))
					return n;
				return new JSONLazy(this, aKey, -1);
			}
			set
			{
				if (aKey == null)
					return;
				if (!items.ContainsKey(aKey))
					keys.Add(aKey);
				items[aKey] = Stored(value);
			}
		}

		// the value at a position, in the order the keys were added
		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < keys.Count ? items[keys[aIndex]] : new JSONLazy(this, null, aIndex); }
			set
			{
				// An index past the end adds a key named by the number, e.g. 3 gives "3".
				// SimpleJSON's JSONClass ignores such a set.
				if (aIndex >= 0 && aIndex < keys.Count)
					items[keys[aIndex]] = Stored(value);
				else
					this[aIndex.ToString(CultureInfo.InvariantCulture)] = value;
			}
		}

		public override int Count { get { return keys.Count; } }

		public string getKeyAt(int aIndex)
		{
			return keys[aIndex];
		}

		internal override void WriteTo(Utf8JsonWriter aWriter)
		{
			aWriter.WriteStartObject();
			foreach (string k in keys)
			{
				aWriter.WritePropertyName(k);
				items[k].WriteTo(aWriter);
			}
			aWriter.WriteEndObject();
		}
	}

	public class JSONArray : JSONNode
	{
		List<JSONNode> list = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < list.Count ? list[aIndex] : new JSONLazy(this, null, aIndex); }
			set
			{
				// an index past the end appends
				if (aIndex >= 0 && aIndex < list.Count)
					list[aIndex] = Stored(value);
				else
					list.Add(Stored(value));
			}
		}

		public override int Count { get { return list.Count; } }

		internal override void WriteTo(Utf8JsonWriter aWriter)
		{
			aWriter.WriteStartArray();
			foreach (JSONNode n in list)
				n.WriteTo(aWriter);
			aWriter.WriteEndArray();
		}
	}

	// a string, number, true/false or null; numbers are kept as their text
	internal sealed class JSONData : JSONNode
	{
		internal enum Kind { String, Number, Bool, Null }

		string data;
		Kind kind;

		internal JSONData(string aData, Kind aKind)
		{
			data = aData;
			kind = aKind;
		}

		public override string Value
		{
			get { return data; }
			set
			{
				data = value;
				kind = value == null ? Kind.Null : Kind.String;
			}
		}

		internal override bool IsNull { get { return kind == Kind.Null; } }

		internal override void SetNumber(string aText)
		{
			data = aText;
			kind = Kind.Number;
		}

		/// <summary>
		/// Numbers, booleans and null are written bare here, while SimpleJSON's JSONData writes
		/// every value as a quoted string.
		/// </summary>
		internal override void WriteTo(Utf8JsonWriter aWriter)
		{
			double d;
			if (kind == Kind.Null)
				aWriter.WriteNullValue();
			else if (kind == Kind.Bool)
				aWriter.WriteBooleanValue(data == "true");
			else if (kind == Kind.Number && double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && double.IsFinite(d))
				aWriter.WriteRawValue(data);
			else
				aWriter.WriteStringValue(data);
		}
	}

	// what reading a missing key or index gives: it equals null until a value is set on it,
	// then it adds the new node to its parent (building missing parents on the way) and stands for it
	internal sealed class JSONLazy : JSONNode
	{
		JSONNode parent;
		string key;
		int index;
		JSONNode real;

		internal JSONLazy(JSONNode aParent, string aKey, int aIndex)
		{
			parent = aParent;
			key = aKey;
			index = aIndex;
		}

		internal JSONNode Real { get { return real; } }

		JSONNode Make(JSONNode aNode)
		{
			if (real is null)
			{
				real = aNode;
				if (key != null)
					parent[key] = aNode;
				else
					parent[index] = aNode;
			}
			return real;
		}

		public override JSONNode this[string aKey]
		{
			get { return real is null ? new JSONLazy(this, aKey, -1) : real[aKey]; }
			set { Make(new JSONClass())[aKey] = value; }
		}

		public override JSONNode this[int aIndex]
		{
			get { return real is null ? new JSONLazy(this, null, aIndex) : real[aIndex]; }
			set { Make(new JSONArray())[aIndex] = value; }
		}

		public override int Count { get { return real is null ? 0 : real.Count; } }

		public override string Value
		{
			get { return real is null ? null : real.Value; }
			set
			{
				if (real is null)
					Make(new JSONData(value, value == null ? JSONData.Kind.Null : JSONData.Kind.String));
				else
					real.Value = value;
			}
		}

		public override JSONClass AsObject { get { return real as JSONClass; } }

		internal override bool IsNull { get { return real is null || real.IsNull; } }

		internal override void SetNumber(string aText)
		{
			Make(new JSONData(aText, JSONData.Kind.Number)).SetNumber(aText);
		}

		internal override void WriteTo(Utf8JsonWriter aWriter)
		{
			if (real is null)
				aWriter.WriteNullValue();
			else
				real.WriteTo(aWriter);
		}

		public override string ToString()
		{
			return real is null ? "" : real.ToString();
		}
	}
}
