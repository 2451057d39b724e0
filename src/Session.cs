/*
 * Holds global game state and localized words. SetLanguage must run before GetWord returns real
 * text. It splits the languagedata resource on '*' into language blocks, then splits the chosen
 * block into lines.
 */
using UnityEngine;

public static class Session {

    public static int language, coins, boat;
    public static float blockSpeed = 3, blockInterval = 11;

    static TextAsset textData;
    static string[] words;

    public static bool lowlevel;

    public static void SetLanguage(int index){

        textData = Resources.Load<TextAsset>("languagedata");
        string all = textData.text;
        string[] langs = all.Split('*');
        // Each line becomes one word, fetched by its line index.
        words = langs[index].Split('\n');
        language = index;
        PlayerPrefs.SetInt("language", index);
    }

    public static string GetWord(int wordIndex){
        if(words != null)
            return words[wordIndex];
        else
            return "language not loaded";
    }
}
