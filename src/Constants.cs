using System;
using System.Text;

/// <summary>
/// Game-wide values shared by the scripts: the player's cash and coins, the selected level and the
/// menu's back switch.
/// </summary>
public static class Constants
{
	public static int currentCash;
	public static int currentCoin;
	public static bool IsBackAllowed;
	public static int Selected_Level;
	public static int CURRENT_EPISODE;
	public static int totalSpawn;

	/// <summary>
	/// The level being played.
	/// </summary>
	public static int getLevel()
	{
		return Selected_Level;
	}

	/// <summary>
	/// Wraps the text into lines of at most width characters, words kept whole; a word longer than
	/// width stands on a line of its own.
	/// </summary>
	public static string ResolveTextSize(string text, int width)
	{
		StringBuilder lines = new StringBuilder();
		int lineLength = 0;
		foreach (string word in text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			if (lineLength > 0 && lineLength + 1 + word.Length > width)
			{
				lines.Append('\n');
				lineLength = 0;
			}
			else if (lineLength > 0)
			{
				lines.Append(' ');
				lineLength++;
			}
			lines.Append(word);
			lineLength += word.Length;
		}
		return lines.ToString();
	}
}
