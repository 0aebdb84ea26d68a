using UnityEngine;
using Xunit;

// Texts come from Locale/LocaleString in the saved language; a key with no text gives the key back.
public class LocaleTests : TestBase
{
    [Fact]
    public void TextsComeFromTheLocaleFileAndMissingKeysComeBackAsThemselves()
    {
        StartIn("01_MainMenu");
        Do("wait 0.5");
        // A fresh start saves "en", so the English texts below are expected.
        Assert.Equal("en", PlayerPrefs.GetString("kCurrentLanguageSaveKey"));
        Assert.Equal("Remove Ads", LocaleHelper.Instance.GetLocalizedValue("Remove_Ads"));
        // A missing key comes back unchanged, not as an empty string or null.
        Assert.Equal("No_such_text", Singleton<LocaleHelper>.Instance.GetLocalizedValue("No_such_text"));
        NoScriptErrors();
    }
}
