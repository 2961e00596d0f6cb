/*
 * Stores the chosen language and fetches localized text from the R_LocalizingData sheet that
 * DataIOManager keeps in memory. SetLanguageLocalizing writes the column name to
 * AssetContainer.NowLanguage and PlayerPrefs, and GetLanguage reads row _id from whichever column
 * NowLanguage names at call time.
 */
using System.Collections.Generic;
using UnityEngine;
using Macaron;

public static class DataIOUtil {

    /// <summary>
    /// The R_ prefix makes DataIOManager replace the saved copy whenever the bundled file's MD5
    /// differs from it.
    /// </summary>
    private static string LANGUAGEDATA_SHEETNAME = "R_LocalizingData";
    private const string LANGUAGEDATA_ENGLISH = "ENGLISH";
    private const string LANGUAGEDATA_CHINESE_TRADITIONAL = "CHINESE_T";
    private const string LANGUAGEDATA_CHINESE_SIMPLIFIED = "CHINESE_S";
    private const string LANGUAGEDATA_JAPANESE = "JAPANESE";
    private const string LANGUAGEDATA_KOREAN = "KOREAN";
    private const string LANGUAGEDATA_ITALIAN = "ITALIAN";
    private const string LANGUAGEDATA_FRENCH = "FRENCH";
    private const string LANGUAGEDATA_GERMAN = "GERMAN";
    private const string LANGUAGEDATA_RUSSIAN = "RUSSIAN";
    private const string LANGUAGEDATA_INDONESIAN = "INDONESIAN";

    private const string STAGEDATA_QUESTION = "question";
    private const string STAGEDATA_ANSWER = "answer";
    private const string STAGEDATA_TEST = "test";

    /// <summary>
    /// The value is used as the column key in GetLanguage, so it has to match a sheet header
    /// exactly; otherwise the Hashtable gives null and ToString throws.
    /// </summary>
    public static void SetLanguageLocalizing(string LANGUAGE) {
        AssetContainer.NowLanguage = LANGUAGE;
        PlayerPrefs.SetString("NOWLANGUAGE",AssetContainer.NowLanguage);
    }

    public static string GetLanguage (int _id) {
        Debug.Log("NOWLANGUAGE="+AssetContainer.NowLanguage );
            return DataIOManager.GetData (LANGUAGEDATA_SHEETNAME, AssetContainer.NowLanguage, _id);
    }

    /// <summary>
    /// int.Parse throws on any empty or non-numeric entry, so one bad item fails the whole
    /// conversion.
    /// </summary>
    private static int[] ParseStringArrayToIntArray (string[] _stringArray) {
        List<string> _stringList = new List<string> (_stringArray);
        List<int> _intList = _stringList.ConvertAll<int>(s => int.Parse(s));

        return _intList.ToArray();
    }

    /// <summary>
    /// "1,2" gives {"1","2"}; a string without a comma gives a one-element array.
    /// </summary>
    private static string[] ParseStringToStringArray (string _string) {
        if (_string.Contains (",")) {
            return _string.Split (',');
        } else {
            return new string[1] { _string };
        }
    }
}
