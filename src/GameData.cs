using UnityEngine;
using System;

/// <summary>
/// The player's saved data, kept in PlayerPrefs.
/// </summary>
public static class GameData
{
  public static int MaxScore { get { return PlayerPrefs.GetInt ("MaxScore"); } set { PlayerPrefs.SetInt ("MaxScore", value); } }

  public static int BBTMaxRound { get { return PlayerPrefs.GetInt ("BBTMaxRound"); } set { PlayerPrefs.SetInt ("BBTMaxRound", value); } }

  public static int BBTMaxScore { get { return PlayerPrefs.GetInt ("BBTMaxScore"); } set { PlayerPrefs.SetInt ("BBTMaxScore", value); } }

  public static int BBTMaxCombo { get { return PlayerPrefs.GetInt ("BBTMaxCombo"); } set { PlayerPrefs.SetInt ("BBTMaxCombo", value); } }

  public static int Coin { get { return PlayerPrefs.GetInt ("Coin"); } set { PlayerPrefs.SetInt ("Coin", value); } }

  public static int GameCount { get { return PlayerPrefs.GetInt ("GameCount"); } set { PlayerPrefs.SetInt ("GameCount", value); } }

  public static DateTime DailyRewardDate {
    get { return new DateTime (long.Parse (PlayerPrefs.GetString ("DailyRewardDate", "0"))); }
    set { PlayerPrefs.SetString ("DailyRewardDate", value.Ticks.ToString ()); }
  }

  /// <summary>
  /// The selected ball theme, one bit: theme n is 1 &lt;&lt; n.
  /// </summary>
  public static int SelectTheme { get { return PlayerPrefs.GetInt ("SelectTheme", 1); } set { PlayerPrefs.SetInt ("SelectTheme", value); } }

  /// <summary>
  /// The owned ball themes, one bit each; theme 0 is owned from the start.
  /// </summary>
  public static int ThemeList { get { return PlayerPrefs.GetInt ("ThemeList", 1); } set { PlayerPrefs.SetInt ("ThemeList", value); } }

  /// <summary>
  /// The colour at t on a hue gradient that goes from hue from to hue to and back once per unit of t.
  /// </summary>
  public static Color GradientColor (float t, float from, float to)
  {
    return Color.HSVToRGB (Mathf.Lerp (from, to, 0.5f - 0.5f * Mathf.Cos (t * 2 * Mathf.PI)), 1, 1);
  }
}
