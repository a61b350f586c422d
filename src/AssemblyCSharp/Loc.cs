/*
 * Loads display strings lazily: the first call to text runs loadLangFile. loadLangFile takes a
 * language index from PlayerPrefs, or on first run picks one from the system language and stores
 * it. It loads the TextAsset of that name from Resources, falling back to English, and parses each
 * "key:value" line into items with '|' turned into a newline. text then returns the stored string,
 * or the key itself when the key is missing or its value is empty.
 */
using System;	// Enables use of the StringReader class
using System.IO;	// Enables use of the File and Directory classes
using System.Collections.Generic; // Enables use of the List<int> variables and functions
using UnityEngine;
namespace AssemblyCSharp
{
	
	public class Loc
	{
		private static StringReader reader=null;
		private static bool langFileLoaded=false;
		private static Dictionary<string, string> items = null;
		private static int selectedLangId=0;
		
		public static void loadLangFile(){
			 string[] languages = { "Lang", "English", "Ukrainian", "Russian" };
			 items = new Dictionary<string, string> ();
			 		selectedLangId=PlayerPrefs.GetInt("selectedLangId3");
					if(selectedLangId== 0){
						if(Application.systemLanguage.ToString()=="Russian")
							selectedLangId=3;
						else if(Application.systemLanguage.ToString()=="Ukrainian")
							 selectedLangId=2;
						else
							selectedLangId=1;
					
						PlayerPrefs.SetInt("selectedLangId3", selectedLangId);
					}
			 		string lang = languages [selectedLangId];

			 		// Read the file and display it line by line.
			 		TextAsset langfile = (TextAsset)Resources.Load (lang, typeof(TextAsset));
			 		if (langfile == null) {
				 		Debug.Log ("No translate for " + lang + ", loading default");
				 		langfile = (TextAsset)Resources.Load ("English", typeof(TextAsset));
			 		}
			 		reader = new StringReader (langfile.text);

			 		string line;
			 		while ((line = reader.ReadLine ()) != null) {
				 		// Only the first two colon-separated fields are used; a line without a
				 		// colon, or a repeated key, throws here and nothing catches it.
				 		string[] term = line.Split (':');
						items.Add (term [0], term [1].Replace ('|', '\n'));
			 		}
					langFileLoaded = true;
		}

		
		public static string text(string name){
			if (!langFileLoaded)
				loadLangFile ();
			if(!items.ContainsKey(name)){
				Debug.Log("key fail "+name);
				return name;
			}
			string text= items[name];
			if (text == null || text == string.Empty)
				return name;
			return text;
		}
	}
	
}
