/*
 * Builds newspaper blurbs from a pool of text entries. Load is an editor context-menu action that
 * fills descs from a text file. GetDescription later joins several distinct random entries into
 * one right-to-left, word-wrapped string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using RTLService;

public class NewspaperDescription : MonoBehaviour
{
	public string[] descs;

	public int combineItems;

	public int lineLength;

	[ContextMenu ("Load")]
	void Load()
	{
		StreamReader sr = new StreamReader ("C:\\taxido\\newspaper.txt");
		List<string> lst = new List<string> ();
		bool pull = false;
		string item = string.Empty;
		// Lines between a "-" line and a "+" line become one entry of variants joined by "|", so
		// "-", "a", "b", "+" gives "a|b". Every other line becomes an entry by itself.
		while (!sr.EndOfStream) {
			string s = sr.ReadLine ().Trim ();
			if (s == "-") {
				pull = true;
			}
			else if (s == "+") {
				pull = false;
				lst.Add (item);
				item = string.Empty;
			}
			else if (pull) {
				if (!string.IsNullOrEmpty(item)) {
					item += "|";
				}
				item += s;
			}
			else {
				lst.Add (s);
			}
		}
		sr.Close ();
		descs = lst.ToArray ();
		Debug.Log (lst.Count + " item(s) added successfully.");
	}

	public string GetDescription()
	{
		int[] indexes = new int[combineItems];
		bool fetch;
		// Duplicate draws are retried, so combineItems must not exceed descs.Length or this loop
		// never ends.
		for (int i = 0; i < combineItems; i++) {
			do {
				indexes [i] = Random.Range (0, descs.Length);
				fetch = false;
				for (int j = 0; j < i; j++) {
					if(indexes [j] == indexes [i]){
						fetch = true;
						break;
					}
				}
			}while(fetch);
		}
		string[] sep = new string[] {"|"};
		string result = string.Empty;
		for (int i = 0; i < combineItems; i++) {
			if(result.Length > 0){
				result += " - ";
			}
			string str = descs [indexes[i]];
			if(str.IndexOf("|") == -1){
				result += str;
				continue;
			}
			string[] splitted = str.Split(sep, System.StringSplitOptions.RemoveEmptyEntries);
			if(splitted.Length == 0){
				Debug.Log("error on " + str);
				if(result.Length > 0){
					result = result.Substring(0, result.Length - 3);
				}
				continue;
			}
			// A variant entry contributes one randomly chosen variant, and entries are joined with
			// " - ".
			result += splitted[Random.Range(0, splitted.Length)];
		}
		return RTL.GetText (result, wordWrap: lineLength);
	}
}
