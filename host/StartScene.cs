// The host: the short example that plays the Unity engine's part for this headless build (see README).
using System;
using System.Collections.Generic;
using System.Reflection;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using Rummy.BannerAds;
using Rummy.DependencyInjection;
using Rummy.Interface;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start scene: the NGUI root with a root object per interface layer, the precached views, the
    /// pooled-item holders, the scene's own behaviours and, last, the RummyInjector that starts the game.
    /// </summary>
    public static class StartScene
    {
        /// <summary>
        /// The tags the pool managers look up, with the Elements enum of their item view.
        /// </summary>
        private static readonly Dictionary<string, string> PooledItems = new Dictionary<string, string>
        {
            { "PooledIAP", "ElementsDynamicIAP" },
            { "PooledRequest", "ElementsCloneDynamicRequest" },
            { "PooledLeaderboard", "ElementsDynamicViewLeaderboardItem" },
            { "PooledPlayWithFriend", "ElementsDynamicPlayWithFriend" },
            { "PooledInviteFriend", null },
            { "PooledPDM", "ElementsDynamicItemPDM" },
            { "PooledPlayingCard", "ElementsDynamicPlayingCard" },
            { "PooledGroupedPlayingCard", "ElementsDynamicPlayingCard" },
            { "PooledPlayingCardGroup", "ElementsDynamicPlayingCardGroup" },
        };

        /// <summary>
        /// Pools whose holder keeps copies of the row made beforehand (its Clone Prefab), and how many:
        /// only those copies get the game data that a request row's mapped text needs.
        /// </summary>
        private static readonly Dictionary<string, int> PrefabCopies = new Dictionary<string, int>
        {
            { "PooledRequest", 8 },
        };

        /// <summary>
        /// The views that sit in the start scene instead of their own scene.
        /// </summary>
        private static readonly SceneNames[] PrecachedViews =
        {
            SceneNames.ViewCommonLoading, SceneNames.ViewCommonNotification, SceneNames.ViewCommonSpinner
        };

        public static RummyInjector Build()
        {
            // Built inactive so that every field is set before Awake runs, as in a loaded scene.
            GameObject uiRoot = new GameObject("UIRoot");
            uiRoot.SetActive(false);
            uiRoot.tag = "UIRoot";
            uiRoot.AddComponent<UIRoot>();
            uiRoot.AddComponent<WidgetDepthTool>();
            Transform camera = ViewBuilder.NewChild("Camera", uiRoot.transform).transform;
            camera.gameObject.AddComponent<UICamera>();
            foreach (InterfaceLayer layer in Enum.GetValues(typeof(InterfaceLayer)))
            {
                ViewBuilder.NewChild(layer.ToString(), camera).tag = layer.ToString();
            }

            Transform loadingRoot = camera.Find(InterfaceLayer.LoadingInterface.ToString());
            foreach (SceneNames view in PrecachedViews)
            {
                ViewBuilder.BuildView(view.ToString(), ViewBuilder.ViewEnum(view.ToString()), loadingRoot);
            }

            Transform pool = ViewBuilder.NewChild("PooledItems", camera).transform;
            foreach (KeyValuePair<string, string> item in PooledItems)
            {
                GameObject holder = ViewBuilder.NewChild(item.Key, pool);
                holder.tag = item.Key;
                GameObject prefab = ViewBuilder.BuildView(item.Key.Replace("Pooled", "Dynamic"), ViewBuilder.FindEnum(item.Value), holder.transform);
                if (item.Key == "PooledPlayingCardGroup")
                {
                    prefab.AddComponent<UIGrid>();
                }
                ElementPooledItem pooledItem = holder.AddComponent<ElementPooledItem>();
                pooledItem.PrefabToClone = prefab.GetComponent<GuiView>();
                int copies;
                PrefabCopies.TryGetValue(item.Key, out copies);
                pooledItem.PrefabItems = new GuiView[copies];
                for (int i = 0; i < copies; i++)
                {
                    // Kept hidden as the scene keeps them; the holder's Awake wakes them once.
                    GameObject copy = ViewBuilder.BuildView(prefab.name, ViewBuilder.FindEnum(item.Value), holder.transform);
                    copy.SetActive(false);
                    pooledItem.PrefabItems[i] = copy.GetComponent<GuiView>();
                }
            }
            uiRoot.SetActive(true);

            GameObject audio = new GameObject("Audio");
            audio.tag = "Audio";
            foreach (string source in new[] { "SoundFront", "SoundMiddle", "SoundBack" })
            {
                ViewBuilder.NewChild(source, audio.transform).AddComponent<AudioSource>();
            }

            new GameObject("AppLaunchCounter").AddComponent<AppLaunchCounter>();
            BuildBannerAds();

            return new GameObject("Injector").AddComponent<RummyInjector>();
        }

        /// <summary>
        /// The house-ad canvas, with no ads (no art).
        /// </summary>
        private static void BuildBannerAds()
        {
            GameObject canvas = new GameObject("BannerAds");
            canvas.SetActive(false);
            GameObject button = ViewBuilder.NewChild("AdButton", canvas.transform);
            BannerAdHandler handler = canvas.AddComponent<BannerAdHandler>();
            SetField(handler, "m_Canvas", canvas.AddComponent<Canvas>());
            SetField(handler, "m_AdButton", button.AddComponent<Button>());
            SetField(handler, "m_AdBtnImage", button.AddComponent<Image>());
            SetField(handler, "m_AdData", new BannerAdHandler.BannerAdData[0]);
            canvas.SetActive(true);
        }

        /// <summary>
        /// A serialized private field, as the scene file sets it.
        /// </summary>
        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
