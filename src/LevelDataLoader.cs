using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Reads the levels from LevelData.json, which ships next to the game: episode numbers mapped to
/// level indexes mapped to the level's data.
/// </summary>
public class LevelDataLoader
{
	public static readonly LevelDataLoader Instance = new LevelDataLoader();

	private Dictionary<int, Dictionary<int, LevelData>> episodes;

	private LevelDataLoader()
	{
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		options.Converters.Add(new JsonStringEnumConverter());
		episodes = JsonSerializer.Deserialize<Dictionary<int, Dictionary<int, LevelData>>>(
			File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "LevelData.json")), options);
	}

	/// <summary>
	/// The data of the level at index (from zero) in the episode (from zero).
	/// </summary>
	public LevelData getLevelData(int episode, int index)
	{
		return episodes[episode][index];
	}
}
