using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts from Resources/Language.txt: a tab-separated row an ID, a column a language, the first
/// row naming the columns.
/// </summary>
public class LanguageManager
{
    public static LanguageManager Instance { get; } = new LanguageManager();

    private readonly string[] m_Languages;
    private readonly Dictionary<string, string[]> m_Texts = new Dictionary<string, string[]>();

    private LanguageManager()
    {
        string[] lines = Resources.Load<TextAsset>("Language").text.Replace("\r", string.Empty).Split('\n');
        m_Languages = lines[0].Split('\t');
        foreach (string line in lines)
        {
            string[] cells = line.Split('\t');
            m_Texts[cells[0]] = cells;
        }
    }

    /// <summary>
    /// The text in the language saved under KeyLanguage; English when none or an unknown one is saved.
    /// </summary>
    public string GetLanguage(LanguageID id)
    {
        string language = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLanguage, "English");
        int column = Array.IndexOf(m_Languages, language);
        return m_Texts[id.ToString()][column > 0 ? column : 1];
    }
}
