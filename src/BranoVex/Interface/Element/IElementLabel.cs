/*
 * Declares a text label that takes either a plain object or localized game-data text, given as a
 * LocalizationText or a GameDataKey. It supports parameter updates, plain or two-color gradient
 * coloring, clearing, and reading its current text back as a string.
 */
using BranoVex.Interface.Views;
using BranoVex.Localization;
using UnityEngine;

namespace BranoVex.Interface.Element
{
    public interface IElementLabel : IGuiElement
    {
        void ClearText();
        void SetText(object textObject);
        void SetGameDataText(LocalizationText local);
        void SetGameDataText(GameDataKey key, bool storeKey = true);
        void UpdateGameDataParams(params object[] parameters);
        void SetColorPlain(Color32 value);
        void SetColorGradient(Color32 gradientTop, Color32 gradientBottom);

        string GetText();
    }
}
