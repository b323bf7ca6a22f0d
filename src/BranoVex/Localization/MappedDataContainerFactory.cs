/*
 * Wraps one localized object in a typed container keyed by the GameDataKey parsed from its key
 * text. The container's type argument follows ObjectType: audio clip, game object, string or
 * texture, each taking the matching field of the localized object.
 */
using BranoVex.Data;
using BranoVex.Interface.Views;
using BranoVex.Util;
using UnityEngine;

namespace BranoVex.Localization
{
    public class MappedDataContainerFactory
    {
        public IMappedDataContainer CreateMappedDataContainer(string keyStr, LocalizedObject localizedObject)
        {
            GameDataKey gameDataKey = EnumUtil.ParseEnum<GameDataKey>(keyStr);
            IMappedDataContainer mappedDataContainer = null;

            switch (localizedObject.ObjectType)
            {
                case LocalizedObjectType.AUDIO:
                    mappedDataContainer = new MappedDataContainer<AudioClip>(gameDataKey, localizedObject.ThisAudioClip);
                    break;
                case LocalizedObjectType.GAME_OBJECT:
                    mappedDataContainer = new MappedDataContainer<GameObject>(gameDataKey, localizedObject.ThisGameObject);

                    break;
                case LocalizedObjectType.STRING:
                    mappedDataContainer = new MappedDataContainer<string>(gameDataKey, localizedObject.TextValue);
                    break;
                case LocalizedObjectType.TEXTURE:
                    mappedDataContainer = new MappedDataContainer<Texture>(gameDataKey, localizedObject.ThisTexture);
                    break;
                // Any other object type logs a warning and returns null, so the caller gets no
                // container for it.
                default:
                    Debug.LogWarning("Unhandled localized value type: " + localizedObject.ObjectType);
                    break;
            }

            return mappedDataContainer;
        }
    }
}
