// Stand-in for the SimpleJSON library (the old JSONNode/JSONClass/JSONArray/JSONData API the scripts use),
// written from its callers. Scalars are kept as their text in a JSONData (Value is a string); ToString() writes
// every scalar as a quoted string, as the old library did. Reading a missing key gives a placeholder that
// compares equal to null; writing through it creates the real node in its parent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => JSONNode.Parse(text);
    }

    public class JSONNode
    {
        // A plain JSONNode (and a JSONData) has no children: reads give placeholders, writes are ignored.
        public virtual JSONNode this[string key] { get => new JSONLazyCreator(this, key); set { } }
        /// <summary>
        /// Reading a key or index of a plain node or a JSONData gives a placeholder here, while the
        /// library's JSONNode returns null, so a member call on the result throws there but not
        /// here.
        /// </summary>
        public virtual JSONNode this[int index] { get => new JSONLazyCreator(this, null); set { } }
        public virtual int Count => 0;
        public virtual IEnumerable<string> Keys => Array.Empty<string>();
        public virtual string Value { get => ""; set { } }
        public virtual JSONArray AsArray => this as JSONArray;
        public virtual void Add(string key, JSONNode item) { }
        public virtual void Add(JSONNode item) { }
        public virtual JSONNode Remove(JSONNode node) => node;

        // True only for a placeholder that nothing has been written through yet.
        internal virtual bool IsNull => false;

        public int AsInt
        {
            get
            {
                string text = Value;
                // The library's AsInt uses int.TryParse alone, so text such as "2.5" gives 0 there
                // but 2 here.
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
                // A number written by AsFloat ("2.5", "1E+07") still reads as an int.
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return (int)d;
                return 0;
            }
            set => Value = value.ToString(CultureInfo.InvariantCulture);
        }

        public float AsFloat
        {
            get => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
            set => Value = value.ToString(CultureInfo.InvariantCulture);
        }

        public static implicit operator JSONNode(string s) => s == null ? null : new JSONData(s);
        public static implicit operator string(JSONNode node) => node == null ? null : node.Value;

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = a is null || a.IsNull;
            bool bNull = b is null || (b is JSONNode n && n.IsNull);
            return aNull && bNull;
        }

        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => this == obj;
        public override int GetHashCode() => IsNull ? 0 : RuntimeHelpers.GetHashCode(this);

        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal virtual void Write(StringBuilder sb) { }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // Parsing. Empty or blank text gives null (callers check for it); malformed text throws FormatException.
        public static JSONNode Parse(string text)
        {
            int i = 0;
            SkipSpace(text, ref i);
            if (i >= text.Length) return null;
            JSONNode node = ParseValue(text, ref i);
            SkipSpace(text, ref i);
            if (i < text.Length) throw Error(i, "unexpected text after the value");
            return node;
        }

        static JSONNode ParseValue(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length) throw Error(i, "unexpected end of text");
            char c = s[i];
            if (c == '{')
            {
                var obj = new JSONClass();
                i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == '}') { i++; return obj; }
                while (true)
                {
                    SkipSpace(s, ref i);
                    if (i >= s.Length || s[i] != '"') throw Error(i, "expected a quoted key");
                    string key = ParseString(s, ref i);
                    SkipSpace(s, ref i);
                    Expect(s, ref i, ':');
                    obj[key] = ParseValue(s, ref i);
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect(s, ref i, '}');
                    return obj;
                }
            }
            if (c == '[')
            {
                var array = new JSONArray();
                i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ']') { i++; return array; }
                while (true)
                {
                    array.Add(ParseValue(s, ref i));
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect(s, ref i, ']');
                    return array;
                }
            }
            if (c == '"') return new JSONData(ParseString(s, ref i));

            // A bare literal (number, true, false, null) is kept as its text.
            int start = i;
            while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.')) i++;
            string token = s.Substring(start, i - start);
            bool isNumber = token.Length > 0 && (char.IsDigit(token[0]) || token[0] == '-')
                && double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
            // The library's parser keeps any bare word as text; here anything other than a number,
            // true, false or null throws a FormatException.
            if (!isNumber && token != "true" && token != "false" && token != "null")
                throw Error(start, "unexpected '" + (token.Length > 0 ? token : c.ToString()) + "'");
            return new JSONData(token);
        }

        static string ParseString(string s, ref int i)
        {
            var sb = new StringBuilder();
            i++; // opening quote
            while (i < s.Length)
            {
                char c = s[i++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (i >= s.Length) break;
                char e = s[i++];
                switch (e)
                {
                    case '"': case '\\': case '/': sb.Append(e); break;
                    case 'n': sb.Append('\n'); break;
                    case 't': sb.Append('\t'); break;
                    case 'r': sb.Append('\r'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (i + 4 > s.Length || !int.TryParse(s.AsSpan(i, 4), NumberStyles.AllowHexSpecifier,
                                CultureInfo.InvariantCulture, out int code))
                            throw Error(i, "bad \\u escape");
                        sb.Append((char)code);
                        i += 4;
                        break;
                    default: throw Error(i - 1, "bad escape \\" + e);
                }
            }
            throw Error(i, "unterminated string");
        }

        static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && (char.IsWhiteSpace(s[i]) || s[i] == '\uFEFF')) i++;
        }

        static void Expect(string s, ref int i, char c)
        {
            if (i >= s.Length || s[i] != c) throw Error(i, "expected '" + c + "'");
            i++;
        }

        static FormatException Error(int position, string message) =>
            new FormatException("JSON Parse: " + message + " at position " + position);
    }

    // An object: keys keep their insertion order; setting or adding an existing key replaces its value in place.
    public class JSONClass : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        /// <summary>
        /// JSONClass has no int indexer here, so obj[0] gives a placeholder, while the library's
        /// JSONClass returns the value at that position.
        /// </summary>
        public override JSONNode this[string key]
        {
            get
            {
                int i = items.FindIndex(p => p.Key == key);
                return i >= 0 ? items[i].Value : new JSONLazyCreator(this, key);
            }
            set
            {
                int i = items.FindIndex(p => p.Key == key);
                var pair = new KeyValuePair<string, JSONNode>(key, value);
                if (i >= 0) items[i] = pair;
                else items.Add(pair);
            }
        }

        public override int Count => items.Count;
        public override IEnumerable<string> Keys => items.ConvertAll(p => p.Key);
        public override void Add(string key, JSONNode item) => this[key] = item;

        public override JSONNode Remove(JSONNode node)
        {
            int i = items.FindIndex(p => ReferenceEquals(p.Value, node));
            if (i >= 0) items.RemoveAt(i);
            return node;
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(sb, items[i].Key);
                sb.Append(':');
                items[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        // Reading past the end gives a placeholder; setting past the end appends.
        public override JSONNode this[int index]
        {
            get => index >= 0 && index < items.Count ? items[index] : new JSONLazyCreator(this, null);
            set
            {
                if (index >= 0 && index < items.Count) items[index] = value;
                else items.Add(value);
            }
        }

        public override int Count => items.Count;
        public override void Add(JSONNode item) => items.Add(item);

        public override JSONNode Remove(JSONNode node)
        {
            int i = items.FindIndex(n => ReferenceEquals(n, node));
            if (i >= 0) items.RemoveAt(i);
            return node;
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                items[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    // A scalar, kept as its text.
    public class JSONData : JSONNode
    {
        string text;

        public JSONData(string value) { text = value; }
        public JSONData(int value) { text = value.ToString(CultureInfo.InvariantCulture); }
        public JSONData(bool value) { text = value ? "true" : "false"; }

        public override string Value { get => text; set => text = value; }
        internal override void Write(StringBuilder sb) => WriteString(sb, text ?? "");
    }

    // What reading a missing key (or an index past the end) returns. It compares equal to null, its Value is null
    // and it has no children. The first write through it creates the real node in its parent (under its key, or
    // appended when it came from an index); from then on it stands for that node.
    sealed class JSONLazyCreator : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;
        JSONNode made;

        public JSONLazyCreator(JSONNode parent, string key)
        {
            this.parent = parent;
            this.key = key;
        }

        JSONNode Make(JSONNode node)
        {
            if (made is null)
            {
                made = node;
                if (key == null) parent.Add(node);
                else parent[key] = node;
            }
            return made;
        }

        /// <summary>
        /// Once written through, a placeholder here stops equalling null and stands for the new
        /// node; in the library a JSONLazyCreator still equals null after a write.
        /// </summary>
        internal override bool IsNull => made is null;

        public override JSONNode this[string k]
        {
            get => made is null ? new JSONLazyCreator(this, k) : made[k];
            set => Make(new JSONClass())[k] = value;
        }

        public override JSONNode this[int index]
        {
            get => made is null ? new JSONLazyCreator(this, null) : made[index];
            set => Make(new JSONArray())[index] = value;
        }

        public override int Count => made?.Count ?? 0;
        public override IEnumerable<string> Keys => made?.Keys ?? Array.Empty<string>();
        public override JSONArray AsArray => made as JSONArray;
        public override void Add(string k, JSONNode item) => Make(new JSONClass()).Add(k, item);
        public override void Add(JSONNode item) => Make(new JSONArray()).Add(item);
        public override JSONNode Remove(JSONNode node) => made is null ? node : made.Remove(node);

        public override string Value
        {
            get => made?.Value;
            set
            {
                if (made is null) Make(new JSONData(value));
                else made.Value = value;
            }
        }

        internal override void Write(StringBuilder sb) => made?.Write(sb);
    }
}
