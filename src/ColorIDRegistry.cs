/*
 * Gives each color name a process-wide integer ID the first time it is asked for, counting up from
 * 1.
 */
using System.Collections.Generic;
using System.Linq;

public static class ColorIDRegistry {
	// public
	public static int GetColorID( string colorName ) {
		if( !map.TryGetValue(colorName, out int current) ) {
			int newUnusedID = currentUnusedID++;
			map.Add(colorName, newUnusedID);
			return newUnusedID;
		}
		return current;
	}

	public static string GetColorNameForID( int ColorID ) {
		// The reverse lookup scans every entry; an unknown ID, including 0, returns an empty
		// string.
		string name = map.FirstOrDefault(e => e.Value == ColorID).Key;
		return (name == null) ? "" : name;
	}

	// Private
	private static Dictionary<string, int> map = new Dictionary<string, int>();
	private static int currentUnusedID = 1;
}
