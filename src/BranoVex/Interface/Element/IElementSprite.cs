/*
 * Extends the widget contract with pixel-perfect sizing, fill amount, a UISprite fill direction, a
 * color tint and a sprite-name setter.
 */
using UnityEngine;

namespace BranoVex.Interface.Element
{
    public interface IElementSprite : IElementWidget
    {
        void MakePixelPerfect();
        
        void EmptyFillAmount();
        void SetFilledAmount(float value);

        void SetColor(Color32 color);
        void SetSpriteName(string value);
        void SetFilledDirection(UISprite.FillDirection direction);
    }
}
