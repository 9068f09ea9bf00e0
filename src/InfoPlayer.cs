using UnityEngine;
using System.Linq;

/// <summary>
/// The player's saved state, kept in PlayerPrefs: keys, the golden key, unlocked themes, the theme
/// in use and the best score.
/// </summary>
public class InfoPlayer : Singleton<InfoPlayer>
{
	// The theme in use when none is saved.
	public const int DEFAULT_THEMA = 14;

	const string NUMBER_KEYS = "NumberKeys";
	const string GOLDEN_KEY = "GoldenKey";
	const string AVAILABLE_THEMA = "AvailableThema";
	const string SAVING_THEMA = "SavingThema";
	const string BEST_SCORE = "BestScore";

	public bool GetGoldenKey()
	{
		return PlayerPrefs.GetInt(GOLDEN_KEY, 0) == 1;
	}

	public void SetGoldenKey(bool state)
	{
		PlayerPrefs.SetInt(GOLDEN_KEY, state ? 1 : 0);
	}

	public int GetNumberKeys()
	{
		return PlayerPrefs.GetInt(NUMBER_KEYS, 0);
	}

	public void SetNumberKeys(int numberKeys)
	{
		PlayerPrefs.SetInt(NUMBER_KEYS, numberKeys);
	}

	public int[] GetAvailableThema()
	{
		string saved = PlayerPrefs.GetString(AVAILABLE_THEMA, "");
		return saved.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
	}

	public void SetAvailableThema(int[] themaIds)
	{
		PlayerPrefs.SetString(AVAILABLE_THEMA, string.Join(",", themaIds));
	}

	public int GetSavingThema()
	{
		return PlayerPrefs.GetInt(SAVING_THEMA, DEFAULT_THEMA);
	}

	public void SetSavingThema(int themaId)
	{
		PlayerPrefs.SetInt(SAVING_THEMA, themaId);
	}

	public int GetBestScore()
	{
		return PlayerPrefs.GetInt(BEST_SCORE, 0);
	}

	public void SetBestScore(int score)
	{
		PlayerPrefs.SetInt(BEST_SCORE, score);
	}

	/// <summary>
	/// Clears the progress: best score, unlocked themes and the saved theme. Bought keys and the
	/// golden key stay.
	/// </summary>
	public void ResetActualState()
	{
		PlayerPrefs.DeleteKey(BEST_SCORE);
		PlayerPrefs.DeleteKey(AVAILABLE_THEMA);
		PlayerPrefs.DeleteKey(SAVING_THEMA);
	}
}
