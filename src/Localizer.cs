/*
 * Stores translated strings in a ScriptableObject asset and returns the text for an ID in the
 * currently selected language. It also holds the CJK fonts that callers such as the title bar swap
 * in.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Localizer : ScriptableObject {
    [System.Serializable]
    public class LocalizedString {
        public string ID;
        public string english;
        public string french;
        public string chinese;
        public string spanish;
        public string japanese;
        public string german;
        public string chinesetraditional;

        public LocalizedString(string ID,string english,string french, string chinese, string spanish, string japanese, string german, string chinesetraditional) {
            this.ID = ID;
            this.english = english;
            this.french = french;
            this.chinese = chinese;
            this.spanish = spanish;
            this.japanese = japanese;
            this.german = german;
            this.chinesetraditional = chinesetraditional;
        }

        /// <summary>
        /// Matches exact, case-sensitive language names; any other name logs an error and falls
        /// back to English.
        /// </summary>
        public string getLString(string language) {
            if(language.Equals("English")) {
                return english;
            }
            else if(language.Equals("Spanish")) {
                return spanish;
            }
            else if(language.Equals("French")) {
                return french;
            }
            else if(language.Equals("Chinese")) {
                return chinese;
            }
            else if(language.Equals("Japanese")) {
                return japanese;
            }
            else if(language.Equals("German")) {
                return german;
            }
            else if(language.Equals("ChineseTraditional")) {
                return chinesetraditional;
            }


            Debug.LogError("language not supported");
            return english;
        }
    }

    public List<LocalizedString> strings;
    /// <summary>
    /// Must be one of the names getLString accepts; setLanguage changes it for every later
    /// getString call.
    /// </summary>
    public string language = "English";

    public tk2dFontData chinFont;
    public tk2dFontData chinOutlineFont;
    public tk2dFontData japFont;
    public tk2dFontData japOutlineFont;
    public tk2dFontData chinTraditionalFont;
    public tk2dFontData chinTraditionalOutlineFont;


    public string getString(string ID) {
        // Linear search by ID. The ID must exist: FindIndex returns -1 when it is absent, and
        // strings[-1] then throws.
        int index = strings.FindIndex(s => s.ID.Equals(ID));
        LocalizedString ls = strings[index];
        return ls.getLString(language);
    }

    public void setLanguage(string language) {
        this.language = language;
    }
}
