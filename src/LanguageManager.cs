/*
 * Declares a void delegate type whose handlers receive a LanguageManager.
 */
using UnityEngine;
public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguage);
