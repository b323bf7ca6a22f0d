/*
 * Sprite element over an NGUI UISprite that sets the sprite name, colour, fill direction and fill
 * amount. It can bind the sprite name to a game data container and follow it through an update
 * listener. The obsolete TweenFromAmount tweens the fill down to zero and keeps the running tween
 * in activeTween until completion clears it. EmptyFillAmount destroys that tween before setting
 * the fill to zero.
 */
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.Interface.Element;
using BranoVex.Util.Extension;
using BranoVex.Util.Precondition;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
    [RequireComponent(typeof(UISprite))]
    public class NGUIElementSprite : NGUIElementBaseWidget<UISprite>, IElementSprite
    {
        const float FULL_FILL_AMOUNT = 1;
        const float EMPTY_FILL_AMOUNT = 0;

        /// <summary>
        /// Last tween started by TweenFromAmount; its completion handler sets this back to null.
        /// </summary>
        private IActiveTween activeTween;

        public void MakePixelPerfect()
        {
            Widget.MakePixelPerfect();
            Widget.MarkAsChanged();
        }

        public void SetSpriteName(string value)
        {
            Widget.spriteName = value;
            Widget.MarkAsChanged();
        }

        public override void SetGameData(IDataContainer dataContainer)
        {
            // Same binding steps as the label: unhook the old container, show the new text as the
            // sprite name, then listen.
            if (DataContainer != null)
            {
                DataContainer.RemoveUpdateListener(OnSpriteUpdateHandler);
            }

            DataContainer = dataContainer;
            SetSpriteName(dataContainer.ToString());
            dataContainer.AddUpdateListener(OnSpriteUpdateHandler);
        }

        private void OnSpriteUpdateHandler()
        {
            SetSpriteName(DataContainer.ToString());
        }

        public void EmptyFillAmount()
        {
            // Destroyed first so that a running tween cannot write a fill over the zero set below.
            if (activeTween != null)
            {
                activeTween.Destroy();
            }

            SetFilledAmount(EMPTY_FILL_AMOUNT);
        }

        public void SetFilledDirection(UISprite.FillDirection direction)
        {
            Widget.fillDirection = direction;
            Widget.MarkAsChanged();
        }
        
        [System.Obsolete]
        public void TweenFilledAmount(float seconds)
        {
            // Starts from full, so the fill runs from 1 down to 0 over the given seconds.
            TweenFromAmount(FULL_FILL_AMOUNT, seconds);
        }

        [System.Obsolete]
        public void TweenFromAmount(float startPercent, float seconds)
        {
            if (activeTween != null)
            {
                activeTween.Destroy();
            }
            activeTween = Tween(seconds)
                .OverrideActiveTweens()
                .TweenValue(startPercent, 0, SetFilledAmount)
                .AddCompletionHandlerAction(() =>
                {
                    activeTween = null;
                })
                .Start();
        }

        public void SetColor(Color32 color)
        {
            // Unlike the other setters, no MarkAsChanged follows.
            Widget.color = color;
        }

        public void SetFilledAmount(float value)
        {
            Widget.fillAmount = value;
            Widget.MarkAsChanged();
        }

        protected override void Awake()
        {
            base.Awake();
        }
    }
}
