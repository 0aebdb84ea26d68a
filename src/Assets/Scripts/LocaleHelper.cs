/*
 * Looks up display strings in a JSON resource that is keyed first by string key and then by
 * language code, and stores the chosen language in PlayerPrefs. Start restores the saved language,
 * falling back to en, and then loads the table; GetLocalizedValue reads that table, so it needs
 * Start to have run first.
 */
using UnityEngine;
using System.Text;

using SimpleJSON;

[UnityEngine.SerializePrivateVariables]
public class LocaleHelper : Singleton<LocaleHelper> {

    JSONClass localeJSONNode;

    private string currentLanguage = "en";
    private string kCurrentLanguageSaveKey = "kCurrentLanguageSaveKey";

    // Use this for initialization
    void Start () {
        string key = PlayerPrefs.GetString(kCurrentLanguageSaveKey);
        if (string.IsNullOrEmpty(key)) {
            key="en";
        }
        // Writing the key back here also stores en when nothing was saved before.
        setCurrentLanguageString(key);
        loadJSONFile();
    }

    // Update is called once per frame
    void Update () {
    }

    public void setCurrentLanguageString(string langKey) {

        currentLanguage = langKey;
        PlayerPrefs.SetString(kCurrentLanguageSaveKey, langKey);

    }

    public string getCurrentLanguageString() {
        return currentLanguage;
    }

    private void loadJSONFile () {

        string tmpStr = string.Empty;
        string levelFileName = "LocaleString";

        TextAsset bindata = Resources.Load("Locale/" + levelFileName) as TextAsset;
        string dataAsJson = bindata.text;
        if (dataAsJson==null) {
            return;
        }

        localeJSONNode = SimpleJSON.JSON.Parse(dataAsJson) as SimpleJSON.JSONClass;

    }

    public string GetLocalizedValue (string keyStr) {

        string tString = null;

        SimpleJSON.JSONNode tmpValue = localeJSONNode[keyStr];

        if (tmpValue != null) {
            tString = tmpValue[currentLanguage];
        }

        // When no translation string is found, the key itself is returned unchanged.
        if (tString == null) {//not have key
            return keyStr;
        };

        return tString;
    }

}
