/*
 * Masks a fixed list of offensive words by replacing each whole-word match with four asterisks.
 */
using System;

public static class StringExtensions  {
    private static string[] abusiveWords = new string[] {
        "fuck",
        "cunt",
        "dick",
        "bitch",
        "slut",
        "fucker",
        "ass"
    };
    
    public static string ReplaceAbusiveWords(this string text){
        var replacedText = text;        
        // Builds \bw1\b|\bw2\b and so on, so words inside longer words stay untouched, and
        // matching is case-sensitive.
        replacedText = System.Text.RegularExpressions.Regex.Replace(
          replacedText, "\\b" + String.Join("\\b|\\b", abusiveWords) + "\\b", "****");
        return replacedText;
    }
}
