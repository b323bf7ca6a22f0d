/*
 * Localization facade over the LanguageManager singleton. SetLocalization switches the language
 * and then copies every entry of that language's database into the mapped game data manager
 * through MappedDataContainerFactory, so the registered data follows the selected language. The
 * typed getters ask LanguageManager directly, using the enum member's name as the key.
 * LocalizationText bundles such a key with format arguments.
 */
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.Interface.Views;
using BranoVex.Util;
using System.Globalization;
using UnityEngine;

namespace BranoVex.Localization
{
    [Singleton]
    public class LocalizationManager : InitializeDependency, ILocalizationManager
    {
        #region Constants
        private const LocalizationType DEFAULT_LOCALIZATION = LocalizationType.en;
        /// <summary>
        /// Receives every container built in RegisterLocalizedValues.
        /// </summary>
        private readonly IMappedGameDataManager mappedGameDataManager;
        #endregion

        #region Private Fields
        private readonly MappedDataContainerFactory mappedDataContainerFactory =
            new MappedDataContainerFactory();
        #endregion

        [Inject]
        public LocalizationManager(IMappedGameDataManager mappedGameDataManager)
        {
            this.mappedGameDataManager = mappedGameDataManager;
        }

        #region Public Methods
        public void Initialize()
        {
            // At startup Initialize selects English, whatever was chosen before.
            SetLocalization(LocalizationType.en);
        }

        public void SetLocalization(LocalizationType localizationType)
        {
            // The language is set first so that the database read in RegisterLocalizedValues
            // belongs to it.
            LanguageManager.Instance.SetDefaultLanguage(localizationType.ToString());
            RegisterLocalizedValues();
        }
        #endregion

        #region Private Methods
        private void RegisterLocalizedValues()
        {
            var keyValPairs = LanguageManager.Instance.GetLocalizedObjectDataBase();

            foreach (var item in keyValPairs)
            {
                // The factory returns null for object types it does not handle, and that null is
                // passed to RegisterDataContainer as it is.
                var mappedDataContainer =
                    mappedDataContainerFactory.CreateMappedDataContainer(item.Key, item.Value);

                mappedGameDataManager.RegisterDataContainer(mappedDataContainer);
            }
        }
        #endregion

        #region ILocalizationManager Implementation
        public int GetLocalizedInt(GameDataKey key)
        {
            // The typed getters parse the stored text; text that does not parse throws
            // FormatException. float and double parsing use the invariant culture's decimal
            // separator.
            return int.Parse(LanguageManager.Instance.GetTextValue(key.ToString()));
        }

        public long GetLocalizedLong(GameDataKey key)
        {
            return long.Parse(LanguageManager.Instance.GetTextValue(key.ToString()));
        }

        public float GetLocalizedFloat(GameDataKey key)
        {
            return float.Parse(LanguageManager.Instance.GetTextValue(key.ToString()), CultureInfo.InvariantCulture);
        }

        public double GetLocalizedDouble(GameDataKey key)
        {
            return double.Parse(LanguageManager.Instance.GetTextValue(key.ToString()), CultureInfo.InvariantCulture);
        }

        public string GetLocalizedString(GameDataKey key)
        {
            // key.ToString gives the enum member's name, which must match a key in the language
            // database.
            return LanguageManager.Instance.GetTextValue(key.ToString());
        }

        public Texture GetLocalizedTexture(GameDataKey key)
        {
            // Texture, prefab and audio lookups use the same name-based key as the text getters.
            return LanguageManager.Instance.GetTexture(key.ToString());
        }

        public GameObject GetLocalizedGameObject(GameDataKey key)
        {
            return LanguageManager.Instance.GetPrefab(key.ToString());
        }

        public AudioClip GetLocalizedAudioClip(GameDataKey key)
        {
            return LanguageManager.Instance.GetAudioClip(key.ToString());
        }
        #endregion
    }

    #region LocalizationText
    /// <summary>
    /// serves as a flexible way to pass localized string key and text parameters in a struct interface
    /// </summary>
    public struct LocalizationText
    {
        public readonly GameDataKey Text;

        /// <summary>
        /// A call with no format arguments gives an empty array, while the default struct value
        /// leaves TextParams null.
        /// </summary>
        public LocalizationText(GameDataKey text, params object[] textParams)
        {
            this.Text = text;
            this.TextParams = textParams;
        }

        public object[] TextParams { get; private set; }

        /// <summary>
        /// Because this is a struct, calling SetParams on a copy, such as one returned from a
        /// property, changes only that copy.
        /// </summary>
        public void SetParams(params object[] textParams)
        {
            this.TextParams = textParams;
        }

    }
    #endregion
}
