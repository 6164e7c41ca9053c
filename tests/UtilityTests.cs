/*
 * Checks the helpers that reach the device, saved values kept per file, language lookup and the
 * string parsers. Device calls are read from the text they print.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 19-20: device calls, saved values, texts and parsers.
/// </summary>
public class UtilityTests : GameTest
{
    [Fact]
    public void ShakeVibratesOnlyWhenTheSettingAllows()
    {
        Play();
        Assert.True(GameManager.m_IsShake);
        // By default vibration is allowed, so Shake prints its call; once Shake=false is saved it
        // prints nothing.
        Assert.Contains(".Shake()", Output(() => MyUtility.Shake(0)));

        Play("Shake=false");
        Assert.Equal(string.Empty, Output(() => MyUtility.Shake(0)));

        // Screen scale is 1 here, and Share passes the given title and link with a screenshot path
        // inside the save folder.
        Assert.Equal(1f, MyUtility.ScreenScale());
        Assert.Contains($"Share(t, u, {m_Save}/ScreenShot.jpg)", Output(() => MyUtility.Share("t", "u")));
    }

    [Fact]
    public void SavedValuesStayPerFileAcrossRuns()
    {
        Play();
        GameDataManager.SetSerializeData("A", "key", "one=1");
        GameDataManager.SetSerializeData("B", "key", "two");

        // Reloading the scene reads the values back: the same key keeps separate values in files A
        // and B, a value containing = comes back whole, and a missing key returns the given
        // default.
        Scene.Load(m_Save);

        Assert.Equal("one=1", GameDataManager.GetSerializeData("A", "key", null));
        Assert.Equal("two", GameDataManager.GetSerializeData("B", "key", null));
        Assert.Equal("none", GameDataManager.GetSerializeData("A", "other", "none"));
    }

    [Fact]
    public void TextsFollowTheSavedLanguage()
    {
        Play();
        Assert.Equal("Trails", LanguageManager.Instance.GetLanguage(LanguageID.BtnTrail));

        // A language change takes effect on the next lookup with no reload, and an unknown
        // language such as Klingon falls back to English.
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLanguage, "Chinese");
        Assert.Equal("开始", LanguageManager.Instance.GetLanguage(LanguageID.BtnStart));

        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLanguage, "Klingon");
        Assert.Equal("Start", LanguageManager.Instance.GetLanguage(LanguageID.BtnStart));
    }

    [Fact]
    public void ParsersGiveZeroOrFalseOnBadInput()
    {
        // ToBool is true here only for the exact text True; yes and null give false, and numbers
        // that fail to parse give 0.
        Assert.True("True".ToBool());
        Assert.False("yes".ToBool());
        Assert.False(((string) null).ToBool());
        Assert.Equal(42, "42".ToInt());
        Assert.Equal(0, "4x".ToInt());
        Assert.Equal(0f, "abc".ToFloat());
    }
}
