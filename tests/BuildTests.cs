/*
 * Launches the game and checks one sheet entry in English, the same entry after switching to
 * Korean, and a direct read by sheet, language and row.
 */
using UnityEngine;
using Xunit;

public class BuildTests
{
    [Fact]
    public void TheBundledSheetIsReadInTwoLanguages()
    {
        Play.Launch();
        Assert.Equal("Yes", DataIOUtil.GetLanguage(10));
        DataIOUtil.SetLanguageLocalizing("KOREAN");
        Assert.Equal("예", DataIOUtil.GetLanguage(10));
        Assert.Equal("Close", Macaron.DataIOManager.GetData("R_LocalizingData", "ENGLISH", 15));
    }
}
