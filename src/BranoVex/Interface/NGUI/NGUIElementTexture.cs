/*
 * Texture element over an NGUI UITexture. It sets the texture from a Resources path, from an
 * object, or together with an alpha mask in the material. It can bind to a game data container
 * holding a Texture and follow that container through an update listener.
 */
using BranoVex.Data;
using BranoVex.Interface.Element;
using BranoVex.Util.Precondition;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
    [RequireComponent(typeof(UITexture))]
    public sealed class NGUIElementTexture : NGUIElementBaseWidget<UITexture>, IElementTexture
    {
        public Texture Texture { get { return Widget.mainTexture; } }

        public void MakePixelPerfect()
        {
            Widget.MakePixelPerfect();
            Widget.MarkAsChanged();
        }

        public void SetTexture(string resourcePath)
        {
            // Resources.Load returns null when nothing is found at the path, which leaves the
            // widget without a texture.
            Texture texture = (Texture)UnityEngine.Resources.Load(resourcePath, typeof(Texture));
            Widget.mainTexture = texture;
            Widget.MarkAsChanged();
        }

        public void SetTexture(Texture texture)
        {
            Widget.mainTexture = texture;
            Widget.MarkAsChanged();
        }

        public void SetTextureWithMask(Texture texture, Texture mask)
        {
            Widget.mainTexture = texture;
            // Writes the textures into the material's _MainTex and _AlphaTex properties, so the
            // shader must read those names.
            Widget.material.SetTexture("_MainTex", texture);
            Widget.material.SetTexture("_AlphaTex", mask);
            Widget.MarkAsChanged();
        }

        public override void SetGameData(IDataContainer dataContainer)
        {
            if(DataContainer != null)
            {
                DataContainer.RemoveUpdateListener(OnTextureUpdateHandler);
            }

            DataContainer = dataContainer;
            // Throws InvalidCastException unless the container is a DataContainer<Texture>;
            // DataContainer was assigned just before, so it stays set even when the cast fails.
            DataContainer<Texture> typedContainer = (DataContainer <Texture>) dataContainer;
            SetTexture(typedContainer.Data);
            typedContainer.AddUpdateListener(OnTextureUpdateHandler);
        }

        private void OnTextureUpdateHandler()
        {
            SetTexture(((DataContainer<Texture>)DataContainer).Data);
        }
    }
}
