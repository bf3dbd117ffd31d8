/*
 * Builds a static name-to-Font table from the inspector list on Awake. LoadFont then fetches a
 * font by name and returns null for an unknown one.
 */
using com.branevia.gui;
using UnityEngine;
using System.Collections.Generic;

public class GUIFontLibrary : MonoBehaviour
{
	public GUIFontLibrary ()
	{
	}
	
	public Font[] assetList;
	
	private static Dictionary<string, Font> _assetTable;
	
	void Awake()
	{
		if (this.assetList == null)
		{
			return;
		}
	
		int n = this.assetList.Length;
		_assetTable = new Dictionary<string, Font>(n);
		for (int i = 0; i < n; i++)
		{
			// A repeated name keeps the last font in the list.
			_assetTable[this.assetList[i].name] = this.assetList[i];
		}
	}

	public static Font LoadFont(string p_name)
	{
		if (!_assetTable.ContainsKey(p_name))
			return null;
		return _assetTable[p_name];
	}
}
