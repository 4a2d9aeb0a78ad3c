// Stand-in for the PixelCrushers dialogue library: conditions, a localization table of key/text
// entries, the component that writes a localized text, and types that the scripts name.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    [Serializable]
    public class Condition
    {
        public GameObject[] acceptedGameObjects = new GameObject[0];
        public string[] acceptedTags = new string[0];
        public string[] luaConditions = new string[0];
        public string[] questConditions = new string[0];
    }

    public class LocalizationTable : ScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public string key;
            public string text;
        }

        public List<Entry> entries = new List<Entry>();

        public string this[string key] => entries.Find(e => e.key == key)?.text;
    }

    public class LocalizeUIText : MonoBehaviour
    {
        public LocalizationTable localizedTextTable;
        public string fieldName;

        public void UpdateFieldName(string newFieldName) => fieldName = newFieldName;

        public void LocalizeText() => GetComponent<TextMeshProUGUI>().text = localizedTextTable[fieldName];
    }

    public class Usable : MonoBehaviour { }
}

namespace PixelCrushers.DialogueSystem.TextMeshPro
{
    public class TextMeshProBarkUI : MonoBehaviour { }
}
