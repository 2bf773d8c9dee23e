/*
 * Reads a plist-style text file into a string dictionary, keeping only entries whose value is a
 * string element; Exists records whether the file was found, and the indexer returns an empty
 * string for missing keys.
 */
using System.Collections.Generic;
using System.IO;

public class PListManager
{
	public bool Exists;
	Dictionary<string, string> keys = new Dictionary<string, string>();
	public PListManager(string file)
	{
		if (File.Exists(file))
		{
			Exists = true;
			string text= File.ReadAllText(file);
			// Each chunk after a key tag gives the key before "</key>" and the value between the
			// first string tags, e.g. "Name</key><string>Foo</string>" maps Name to Foo; a
			// repeated key keeps its last value.
			string[] result = text.Split(new string[]{"<key>"}, System.StringSplitOptions.RemoveEmptyEntries);
			foreach(string sres in result)
			{
				if (sres.Contains("<string>") && sres.Contains("</string>"))
				{
					string key = sres.Substring(0,sres.IndexOf("</key>"));
					string[] res = sres.Split(new string[]{"<string>","</string>"}, System.StringSplitOptions.None);
					if(res.Length >1)
					{
						string value = res[1];
						keys[key] = value;
					}
				}
			}
		}
	}
	
	public string this[string key]
	{
		get{
			if (!keys.ContainsKey(key))
			{
				return string.Empty;
			}
			return keys[key];
		}
	}	
}
