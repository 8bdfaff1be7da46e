using UnityEngine;
using System.Globalization;
using System.IO;

/// <summary>
/// Number and file helpers. JSON values come as boxed numbers, bools or strings; the from-hash
/// readers take any of them and give 0 or false for null.
/// </summary>
public static class BBSystemHelper {

	/// <summary>
	/// The major version of the OS this runs on, which systemIsHigherThan compares with.
	/// </summary>
	public static int osVersion = System.Environment.OSVersion.Version.Major;

	public static int intFromHashObject(object value) {
		if (value is int) {
			return (int)value;
		}
		return (int)numberFromHashObject(value);
	}

	public static float floatFromHashObject(object value) {
		return (float)numberFromHashObject(value);
	}

	/// <summary>
	/// True for true, a non-zero number, or "true", "YES" or "1" in any case.
	/// </summary>
	public static bool boolFromHashObject(object value) {
		if (value is bool) {
			return (bool)value;
		}
		string text = value as string;
		if (text != null) {
			text = text.Trim().ToLowerInvariant();
			return text == "true" || text == "yes" || text == "1";
		}
		return numberFromHashObject(value) != 0;
	}

	static double numberFromHashObject(object value) {
		if (value == null) {
			return 0;
		}
		if (value is bool) {
			return (bool)value ? 1 : 0;
		}
		string text = value as string;
		if (text != null) {
			double result;
			double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
			return result;
		}
		return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
	}

	public static void saveStringToFile(string contents, string path) {
		string directory = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(directory)) {
			Directory.CreateDirectory(directory);
		}
		File.WriteAllText(path, contents);
	}

	public static string stringWithContentsOfFile(string path) {
		if (!File.Exists(path)) {
			return null;
		}
		return File.ReadAllText(path);
	}

	/// <summary>
	/// Application.persistentDataPath, always ending in a separator.
	/// </summary>
	public static string documentsDirectory() {
		string directory = Application.persistentDataPath;
		if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString())) {
			directory += Path.DirectorySeparatorChar;
		}
		return directory;
	}

	public static bool systemIsHigherThan(int version) {
		return osVersion > version;
	}
}
