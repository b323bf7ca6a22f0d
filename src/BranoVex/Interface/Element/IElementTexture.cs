/*
 * Declares a texture element that exposes its Texture and sets it from either a resource path
 * string or a Texture object.
 */
using UnityEngine;

namespace BranoVex.Interface.Element
{
    public interface IElementTexture : IGuiElement
    {
        Texture Texture { get; }

        void MakePixelPerfect();

        void SetTexture(string resourcePath);
        void SetTexture(Texture texture);
    }
}
