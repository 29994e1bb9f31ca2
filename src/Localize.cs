/*
 * Holds translation tables per language name and the active language's table, and refreshes
 * registered LocalizeComponents whenever the language changes. Get looks up a key in the active
 * table, and NextLanguage steps through the language list in order. When the tables are not
 * filled, SwitchLanguage and Get log an error; Get then returns an empty string and SwitchLanguage
 * changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Localize : Service<Localize>
{
    Dictionary<string, Dictionary<string, string>> _languageDict;
    List<string> _languageList;
    Dictionary<string, string> _currentLanguageDict; // Key-value of _currentLanguage
    string _currentLanguage;
    List<LocalizeComponent> _listComponent = new List<LocalizeComponent>();

    /// <summary>
    /// Reads the tables from tab separated text: a header line "Key" followed by the language
    /// names, then a line per key with its text in each language. The first language is active.
    /// </summary>
    public void Init(string text)
    {
        _languageDict = new Dictionary<string, Dictionary<string, string>>();
        string[] lines = text.Replace("\r", "").Split('\n');
        _languageList = new List<string>(lines[0].Split('\t'));
        _languageList.RemoveAt(0);
        foreach (var language in _languageList)
        {
            _languageDict[language] = new Dictionary<string, string>();
        }
        for (int i = 1; i < lines.Length; ++i)
        {
            string[] cells = lines[i].Split('\t');
            for (int j = 1; j < cells.Length && j <= _languageList.Count; ++j)
            {
                _languageDict[_languageList[j - 1]][cells[0]] = cells[j].Replace("\\n", "\n");
            }
        }
        SwitchLanguage(_languageList[0]);
    }

    public void SwitchLanguage(SystemLanguage language)
    {
        // The enum name is the table key, so SystemLanguage.English looks up "English"; table keys
        // must therefore match SystemLanguage names.
        SwitchLanguage(language.ToString());
    }

    void SwitchLanguage(string language)
    {
        if (_languageDict != null)
        {
            if (_languageDict.ContainsKey(language))
            {
                _currentLanguageDict = _languageDict[language];
                _currentLanguage = language;

                foreach (var lc in _listComponent)
                {
                    lc.CheckUpdate();
                }
            }
            else
            {
                Debug.LogError("Language not found: " + language);
            }
        }
        else
        {
            Debug.LogError("Not init localize");
        }
    }

    public string Get(string key)
    {
        if (_languageDict != null)
        {
            if (_currentLanguageDict.ContainsKey(key))
            {
                return _currentLanguageDict[key];
            }
            else
            {
                Debug.LogError(string.Format("{0} key not found: {1}", _currentLanguage, key));
                return string.Empty;
            }
        }
        else
        {
            Debug.LogError("Not init localize");
            return string.Empty;
        }
    }

    public void NextLanguage()
    {
        for (int i = 0; i < _languageList.Count; ++i)
        {
            if (_languageList[i] == _currentLanguage)
            {
                // Wraps to the first language: with three languages, index 2 gives (2+1)%3 = 0. If
                // the current language is not in the list, nothing changes.
                int next = (i + 1) % _languageList.Count;
                SwitchLanguage(_languageList[next]);
                break;
            }
        }
    }

    public void AddComponent(LocalizeComponent component)
    {
        _listComponent.Add(component);
    }

    public void RemoveComponent(LocalizeComponent component)
    {
        _listComponent.Remove(component);
    }
}
