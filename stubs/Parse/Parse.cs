// Stand-in for the Parse SDK and its server. The server's data is one JSON array of rows per class,
// <folder>/<ClassName>.json, the folder named by the PARSE_DATA environment variable; a file field is
// {"__type": "File", "url": "..."}, a relative url resolved against that folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		private readonly Dictionary<string, JsonElement> fields;
		private readonly Uri folder;

		internal ParseObject(Dictionary<string, JsonElement> fields, Uri folder)
		{
			this.fields = fields;
			this.folder = folder;
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(className);
		}

		/// <summary>Strings and numbers convert to T; a file field gives a ParseFile.</summary>
		public T Get<T>(string key)
		{
			JsonElement value = fields[key];
			if (typeof(T) == typeof(ParseFile))
			{
				return (T)(object)new ParseFile(new Uri(folder, value.GetProperty("url").GetString()));
			}
			object plain = value.ValueKind == JsonValueKind.Number ? value.GetDouble() : value.ToString();
			return (T)Convert.ChangeType(plain, typeof(T), CultureInfo.InvariantCulture);
		}

		internal IComparable Sortable(string key)
		{
			JsonElement value = fields[key];
			return value.ValueKind == JsonValueKind.Number ? value.GetDouble() : value.ToString();
		}
	}

	public class ParseFile
	{
		public Uri Url { get; private set; }

		public ParseFile(Uri url) { Url = url; }
	}

	public class ParseQuery<T> where T : ParseObject
	{
		private readonly string className;
		private readonly List<Func<ParseObject, bool>> filters = new List<Func<ParseObject, bool>>();
		private string orderKey;

		internal ParseQuery(string className) { this.className = className; }

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			filters.Add(row => row.Sortable(key).Equals(value is string ? value : Convert.ToDouble(value, CultureInfo.InvariantCulture)));
			return this;
		}

		public ParseQuery<T> OrderBy(string key)
		{
			orderKey = key;
			return this;
		}

		/// <summary>Reads the class's rows on a worker thread; fails when PARSE_DATA names no folder with them.</summary>
		public Task<IEnumerable<T>> FindAsync()
		{
			return Task.Run(() =>
			{
				string folder = Path.GetFullPath(Environment.GetEnvironmentVariable("PARSE_DATA") ?? throw new InvalidOperationException("PARSE_DATA is not set"));
				Uri baseUri = new Uri(folder + Path.DirectorySeparatorChar);
				IEnumerable<ParseObject> rows = JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(File.ReadAllText(Path.Combine(folder, className + ".json")))
					.Select(fields => new ParseObject(fields, baseUri)).Where(row => filters.All(filter => filter(row)));
				return (orderKey == null ? rows : rows.OrderBy(row => row.Sortable(orderKey))).Cast<T>().ToList().AsEnumerable();
			});
		}
	}
}
