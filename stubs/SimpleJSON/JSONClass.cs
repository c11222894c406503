// Stand-in for SimpleJSON's JSONClass: a JSON object of string values, written out by ToString.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONClass
	{
		Dictionary<string, string> mValues = new Dictionary<string, string>();

		public string this[string key]
		{
			get { string value; return mValues.TryGetValue(key, out value) ? value : null; }
			set { mValues[key] = value; }
		}

		public override string ToString()
		{
			return JsonSerializer.Serialize(mValues);
		}
	}
}
