using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A data table from a csv under Resources: a header row, then one row a record, column 0 the id.
/// </summary>
public class MyDataLib {

	/// <summary>
	/// The records without the header.
	/// </summary>
	public string[,] data;
	Dictionary<int, int> rows = new Dictionary<int, int>();

	public MyDataLib(string path) {
		List<string> lines = new List<string>();
		foreach (string line in Resources.Load<TextAsset>(path).text.Replace("\r", "").Split('\n')) {
			if (line.Trim().Length > 0) {
				lines.Add(line);
			}
		}
		int columns = lines[0].Split(',').Length;
		data = new string[lines.Count - 1, columns];
		for (int i = 1; i < lines.Count; i++) {
			string[] cells = lines[i].Split(',');
			for (int c = 0; c < columns; c++) {
				data[i - 1, c] = c < cells.Length ? cells[c].Trim() : string.Empty;
			}
			rows[int.Parse(data[i - 1, 0])] = i - 1;
		}
	}

	/// <summary>
	/// An empty cell is 0.
	/// </summary>
	public int get(int id, int column) {
		string s = getS(id, column);
		return s.Length == 0 ? 0 : int.Parse(s);
	}
	public int get(int id, Enum column) {
		return get(id, Convert.ToInt32(column));
	}
	public string getS(int id, int column) {
		return data[rows[id], column];
	}
	public string getS(int id, Enum column) {
		return getS(id, Convert.ToInt32(column));
	}
}
