/*
 * Label element over an NGUI UILabel that shows plain text, text from a game data container, or a
 * format string from a container filled with parameters. SetGameData binds one container at a
 * time. It unhooks the previous container's update listener, shows the new text and listens for
 * updates, so the label follows the data. SetGameDataText either binds in this way or reads the
 * text once. UpdateGameDataParams reformats the text of the bound container.
 */
using BranoVex.Data;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Localization;
using BranoVex.Util.Precondition;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
    [RequireComponent(typeof(UILabel))]
    public class NGUIElementLabel : NGUIElementBaseWidget<UILabel>, IElementLabel
    {
        protected override void Awake()
        {
            base.Awake();
        }

        public void SetText(object textObject)
        {
            // Any object is shown through ToString; a null object is rejected by the precondition.
            Preconditions.CheckNotNullCondition(textObject, "Text object is null!");
            Widget.text = textObject.ToString();
            Widget.MarkAsChanged();
        }

        public void ClearText()
        {
            Widget.text = string.Empty;
            Widget.MarkAsChanged();
        }

        /// <summary>
        /// Sets game data text.
        /// </summary>
        /// <param name="key">GameDataKey.</param>
        /// <param name="storeKey">True to register callback from GameDataManager, False to just get value once static.</param>
        public void SetGameDataText(GameDataKey key, bool storeKey = true)
        {
            if (storeKey)
            {
                Preconditions.CheckArgument(MappedGameDataManager != null, "GameDataManager not set!");
                SetGameData(MappedGameDataManager.GetDataContainer(key));
            }
            else
            {
                // Reads the container's text once; later updates to that container do not reach
                // this label.
                Widget.text = MappedGameDataManager.GetDataContainer(key).ToString();
                Widget.MarkAsChanged();
            }
        }

        public void UpdateGameDataParams(params object[] parameters)
        {
            if (DataContainer == null)
            {
                Toolbox.Util.Debug.LogError("Failed to update game data params becasue there's no data container on object: " + gameObject.name);
                return;
            }

            // Example: container text "Level {0}" with parameter 5 shows "Level 5". A later update
            // of the container replaces this with the unformatted text through
            // OnTextUpdateHandler.
            SetText(string.Format(DataContainer.ToString(), parameters));
        }

        /// <summary>
        /// Sets game data text with an extra text param
        /// </summary>
        /// <param name="local">LocalText is the LocalizationText to format</param>
        public void SetGameDataText(LocalizationText local)
        {
            // With parameters, the formatted text is set once without binding; without parameters
            // the key is bound, because storeKey defaults to true.
            if(local.TextParams.Length > 0)
            {
                SetText(string.Format(MappedGameDataManager.GetDataContainer(local.Text).ToString(), local.TextParams));
            }
            else
            {
                SetGameDataText(local.Text);
            }
        }

        public void SetColorPlain(Color32 value)
        {
            // Turns the gradient off so that only the plain colour is drawn.
            Widget.applyGradient = false;
            Widget.color = value;
            Widget.MarkAsChanged();
        }

        public void SetColorGradient(Color32 gradientTop, Color32 gradientBottom)
        {
            // The gradient flag is set both before and after the colours; only its final value of
            // true matters.
            Widget.applyGradient = true;
            Widget.gradientTop = gradientTop;
            Widget.gradientBottom = gradientBottom;

            Widget.applyGradient = true;
            Widget.MarkAsChanged();
        }

        public string GetText()
        {
            return Widget.text;
        }

        public override void OnClearedGameData(IDataContainer clearedDataContainer)
        {
            // Only unhooks the listener; DataContainer is not changed here.
            if (clearedDataContainer != null)
            {
                clearedDataContainer.RemoveUpdateListener(OnTextUpdateHandler);
            }
        }

        public override void SetGameData(IDataContainer dataContainer)
        {
            // Unhooking first keeps the label from following two containers at once.
            if(DataContainer != null)
            {
                DataContainer.RemoveUpdateListener(OnTextUpdateHandler);
            }

            DataContainer = dataContainer;
            // dataContainer must not be null: it is stored first and then dereferenced here.
            SetText(dataContainer.ToString());
            dataContainer.AddUpdateListener(OnTextUpdateHandler);
        }

        private void OnTextUpdateHandler()
        {
            SetText(DataContainer.ToString());
        }
    }
}
