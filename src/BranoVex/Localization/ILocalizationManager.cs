/*
 * Declares the lookup contract for localized values: a caller picks a language with
 * SetLocalization, then fetches numbers, text, textures, prefabs or audio by GameDataKey, with one
 * getter per result type.
 */
using CmnTools.Suice;
using BranoVex.Interface.Views;
using UnityEngine;

namespace BranoVex.Localization
{
    /// <summary>
    /// Only en exists, so it holds the implicit value 0.
    /// </summary>
    public enum LocalizationType
    {
        en
    }

    [ImplementedBy(typeof(LocalizationManager))]
    public interface ILocalizationManager
    {
        void SetLocalization(LocalizationType localizationType);

        int GetLocalizedInt(GameDataKey key);
        long GetLocalizedLong(GameDataKey key);
        float GetLocalizedFloat(GameDataKey key);
        double GetLocalizedDouble(GameDataKey key);

        string GetLocalizedString(GameDataKey key);

        Texture GetLocalizedTexture(GameDataKey key);
        GameObject GetLocalizedGameObject(GameDataKey key);
        AudioClip GetLocalizedAudioClip(GameDataKey key);
    }
}
