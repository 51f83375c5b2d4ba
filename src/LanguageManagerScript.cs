using UnityEngine;

/// <summary>
/// Each button sets the live localization and saves the same key under Language, which
/// FontChangeScript reads.
/// </summary>
public class LanguageManagerScript : MonoBehaviour
{
    // Switches to English, logs in playerprefs
    public void English()
    {
        MonoSingleton<LocalizationService>.Instance.Localization = "English";
        PlayerPrefs.SetString("Language", "English");
    }

    // Switches to Russian, logs in playerprefs
    public void Russian()
    {
        MonoSingleton<LocalizationService>.Instance.Localization = "Russian";
        PlayerPrefs.SetString("Language", "Russian");
    }

    // Switches to French, logs in playerprefs
    public void French()
    {
        MonoSingleton<LocalizationService>.Instance.Localization = "French";
        PlayerPrefs.SetString("Language", "French");
    }

    // Switches to German, logs in playerprefs
    public void German()
    {
        MonoSingleton<LocalizationService>.Instance.Localization = "German";
        PlayerPrefs.SetString("Language", "German");
    }

    // Switches to Portuguese, logs in playerprefs
    public void Portuguese()
    {
        MonoSingleton<LocalizationService>.Instance.Localization = "Portuguese";
        PlayerPrefs.SetString("Language", "Portuguese");
    }

    // Switches to Spanish, logs in playerprefs
    public void Spanish()
    {
        MonoSingleton<LocalizationService>.Instance.Localization = "Spanish";
        PlayerPrefs.SetString("Language", "Spanish");
    }

    // Switches to Chinese, logs in playerprefs
    public void ChineseSimplified()
    {
        MonoSingleton<LocalizationService>.Instance.Localization = "ChineseSimplified";
        PlayerPrefs.SetString("Language", "ChineseSimplified");
    }

    public void ChineseTraditional()
    {
        MonoSingleton<LocalizationService>.Instance.Localization = "ChineseTraditional";
        PlayerPrefs.SetString("Language", "ChineseTraditional");
    }
}
