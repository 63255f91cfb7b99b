/// <summary>
/// Text lookup. The scripts pass the English text as the key, and English is the only language, so a
/// key is its own text.
/// </summary>
public static class Localizator {
	public static string GetString(string key) {
		return key;
	}
}
