// The host: the short example that plays the Unity engine's part for this headless build (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BranoVex.Interface.Element;
using BranoVex.Interface.Element.NGUI;
using BranoVex.Interface.NGUI;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds the blank views that the game's scenes hold: a GuiView with one child per value of the
    /// view's generated Elements enum, each child carrying the NGUI element component its controller
    /// fetches it as. No art: sprites, textures and texts stay empty until the game sets them.
    /// </summary>
    public static class ViewBuilder
    {
        /// <summary>
        /// Every generated Elements enum of the game, by name.
        /// </summary>
        private static readonly Dictionary<string, Type> ElementEnums = typeof(GuiView).Assembly.GetTypes()
            .Where(t => t.IsEnum && t.Name.StartsWith("Elements"))
            .ToDictionary(t => t.Name);

        /// <summary>
        /// Views whose enum is not "Elements" + view name.
        /// </summary>
        private static readonly Dictionary<string, string> ViewEnums = new Dictionary<string, string>
        {
            { "ViewCommonPopupRequest", "ElementsViewCommonPopupGameRequest" },
        };

        /// <summary>
        /// The elements the controllers take as a sub-view (GetSubView), with the Elements enum of
        /// that sub-view.
        /// </summary>
        private static readonly Dictionary<string, string> SubViewEnums = new Dictionary<string, string>
        {
            { "DynamicGameRequest", "ElementsDynamicGameRequest" },
            { "PlayerUser", "ElementsPlayerUser" },
            { "DynamicPlayerGame0", "ElementsDynamicPlayerGame" },
            { "DynamicPlayerGame1", "ElementsDynamicPlayerGame" },
            { "DynamicPlayerGame2", "ElementsDynamicPlayerGame" },
            { "DynamicDeckClose", "ElementsDynamicDeckClose" },
            { "DynamicDeckOpen", "ElementsDynamicDeckOpen" },
            { "DynamicDeckFinish", "ElementsDynamicDeckFinish" },
            { "ClosedDeckWild", "ElementsDynamicPlayingCard" },
            { "DynamicViewGameResultWinner", "ElementsDynamicViewGameResultWinner" },
            { "DynamicViewGameResultPlayer0", "ElementsDynamicViewGameResultPlayer0" },
            { "DynamicViewGameResultPlayer1", "ElementsDynamicViewGameResultPlayer0" },
            { "DynamicViewGameResultPlayer2", "ElementsDynamicViewGameResultPlayer0" },
            { "DynamicDay0", "ElementsDynamicDay" },
            { "DynamicDay1", "ElementsDynamicDay" },
            { "DynamicDay2", "ElementsDynamicDay" },
            { "DynamicDay3", "ElementsDynamicDay" },
            { "DynamicDay4", "ElementsDynamicDay" },
            { "DynamicDay5", "ElementsDynamicDay" },
            { "DynamicDayEnabled", "ElementsDynamicDayInfo" },
            { "DynamicDayDisabled", "ElementsDynamicDayInfo" },
        };

        /// <summary>
        /// Elements whose name prefix does not tell what the controllers fetch them as.
        /// </summary>
        private static readonly Dictionary<string, Type> ElementTypes = new Dictionary<string, Type>
        {
            { "TextureBackground", typeof(NGUIElementButton) },
            { "ElementButtonAddPDM", typeof(NGUIElementInputButton) },
            { "ElementChatInput", typeof(NGUIElementInputLabel) },
            { "ElementTextMessage", typeof(NGUIElementLabel) },
            { "ElementIconPlus", typeof(NGUIElementSprite) },
            { "ElementTimerFilledRing", typeof(NGUIElementSprite) },
            { "ElementRequestImage", typeof(NGUIElementTexture) },
            { "ElementImage", typeof(NGUIElementTexture) },
            { "FrontCardFace", typeof(NGUIElementSprite) },
            { "FrontCardJoker", typeof(NGUIElementSprite) },
            { "FrontCardSuit", typeof(NGUIElementSprite) },
            { "DragDropItem", typeof(NGUIDraggableItem) },
            { "DragDropListener", typeof(NGUIDraggedItemListener) },
            { "ElementDeckOpenDragListener", typeof(NGUIDraggedItemListener) },
            { "ElementDeckFinishDragListener", typeof(NGUIDraggedItemListener) },
            { "CancelButton", typeof(NGUIElementButton) },
            { "BackgroundTintButton", typeof(NGUIElementButton) },
            { "LabelExpiresTimer", typeof(NGUIElementLabelTimer) },
        };

        /// <summary>
        /// Name prefix (after a leading "Element" or "Mapped") to component; the first match wins.
        /// Names ending in "Ribbon" are sprites.
        /// </summary>
        private static readonly KeyValuePair<string, Type>[] Prefixes =
        {
            new KeyValuePair<string, Type>("LabelTimer", typeof(NGUIElementLabelTimer)),
            new KeyValuePair<string, Type>("LabelCycle", typeof(NGUIElementLabelCycle)),
            new KeyValuePair<string, Type>("Label", typeof(NGUIElementLabel)),
            new KeyValuePair<string, Type>("SwitchButton", typeof(NGUIElementSwitchButton)),
            new KeyValuePair<string, Type>("Switch", typeof(NGUIElementSwitch)),
            new KeyValuePair<string, Type>("TabButton", typeof(NGUIElementTabButton)),
            new KeyValuePair<string, Type>("Button", typeof(NGUIElementButton)),
            new KeyValuePair<string, Type>("Sprite", typeof(NGUIElementSprite)),
            new KeyValuePair<string, Type>("Texture", typeof(NGUIElementTexture)),
            new KeyValuePair<string, Type>("Slider", typeof(NGUIElementSlider)),
            new KeyValuePair<string, Type>("ProgressBar", typeof(NGUIElementSlider)),
            new KeyValuePair<string, Type>("Scroll", typeof(NGUIElementScroll)),
            new KeyValuePair<string, Type>("Checkbox", typeof(NGUIElementCheckbox)),
            new KeyValuePair<string, Type>("CheckBox", typeof(NGUIElementCheckbox)),
            new KeyValuePair<string, Type>("Input", typeof(NGUIElementInputLabel)),
            new KeyValuePair<string, Type>("Toggle", typeof(NGUIElementToggleSprite)),
            new KeyValuePair<string, Type>("Grid", typeof(NGUIElementGrid)),
            new KeyValuePair<string, Type>("MenuList", typeof(NGUIElementGrid)),
            new KeyValuePair<string, Type>("List", typeof(NGUIElementGrid)),
            new KeyValuePair<string, Type>("Panel", typeof(NGUIElementPanel)),
            new KeyValuePair<string, Type>("Widget", typeof(NGUIElementWidget)),
        };

        /// <summary>
        /// The game data key a scene's label is bound to (GuiElement.MappedGameDataStr).
        /// </summary>
        private static readonly Dictionary<string, string> MappedKeys = new Dictionary<string, string>
        {
            { "MappedLabelName", "Player_DisplayName" },
            { "MappedLabelPlayerChip", "Player_Chips" },
            { "MappedLabelLevel", "Player_Level" },
            { "MappedLabelPlayerGold", "Player_Gold" },
            { "LabelLoading", "ViewCommonLoading_Loading" },
            { "LabelLoadingComplete", "CommonLoadingInterface_LoadingComplete" },
            { "ElementLabelChipsAwarded", "DailyReward_ChipsRewarded" },
            { "ElementLabelTomorrowReward", "DailyReward_NextReward" },
        };

        /// <summary>
        /// Tab groups and switch buttons: element name to its buttons, the first being the default.
        /// </summary>
        private static readonly Dictionary<string, string[]> ButtonGroups = new Dictionary<string, string[]>
        {
            { "ElementTabButtonType", new[] { "ElementButtonDaily", "ElementButtonMonthly", "ElementButtonAllTime" } },
            { "ElementTabButtonIAP", new[] { "ElementButtonBuyChip", "ElementButtonBuyCoin" } },
            { "ElementSwitchButtonFriend", new[] { "ElementButtonAddFriend", "ElementButtonRemoveFriend" } },
        };

        /// <summary>
        /// The name each element was built (and registered in its view) with; the game renames some
        /// objects to sort them.
        /// </summary>
        private static readonly ConditionalWeakTable<GameObject, string> ElementNames = new ConditionalWeakTable<GameObject, string>();

        /// <summary>
        /// Returns the enum name an element was built with, even after the game renames its object.
        /// Objects not built by AddElement have no entry and fall back to their current name. This
        /// covers views, their scroll grids and the helper objects that NewChild makes. Find,
        /// Match, PathOf and Show all compare and print names through this method.
        /// </summary>
        public static string ElementName(GameObject go)
        {
            string name;
            return ElementNames.TryGetValue(go, out name) ? name : go.name;
        }

        /// <summary>
        /// Most views use "Elements" plus the view name: "ViewCommonLoading" looks up
        /// "ElementsViewCommonLoading". ViewEnums overrides that, so "ViewCommonPopupRequest" looks
        /// up "ElementsViewCommonPopupGameRequest". If no such enum exists, FindEnum returns null
        /// and the view is built with no elements.
        /// </summary>
        public static Type ViewEnum(string viewName)
        {
            string enumName;
            return FindEnum(ViewEnums.TryGetValue(viewName, out enumName) ? enumName : "Elements" + viewName);
        }

        /// <summary>
        /// A null or unknown name gives null instead of throwing. Callers pass null on purpose: the
        /// PooledInviteFriend pool and every non-button prefab in HostGame.LoadPrefab do so, and
        /// AddElements then leaves the view empty.
        /// </summary>
        public static Type FindEnum(string enumName)
        {
            Type type;
            return enumName != null && ElementEnums.TryGetValue(enumName, out type) ? type : null;
        }

        /// <summary>
        /// The objects are built under the given parent; their Awake runs when the tree is active.
        /// </summary>
        public static GameObject BuildView(string name, Type elements, Transform parent)
        {
            // The view object itself is not added to ElementNames, so lookups by name see the name
            // given here. For the start scene's pools, that is the pool tag with "Pooled" replaced
            // by "Dynamic".
            GameObject view = NewChild(name, parent);
            view.AddComponent<UIPanel>();
            view.AddComponent<GuiView>();
            // Every caller builds under a parent that is inactive at the time. So the fields
            // AddElement and Wire set are all in place before any component's Awake runs.
            AddElements(view.transform, elements);
            return view;
        }

        public static GameObject NewChild(string name, Transform parent)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent;
            return child;
        }

        /// <summary>
        /// Runs in two passes because Wire looks up sibling elements by name, such as a tab group's
        /// buttons or a checkbox's ElementSpriteTick. Those siblings may come after the wired
        /// element in enum order, so every child must exist before any wiring starts.
        /// </summary>
        private static void AddElements(Transform view, Type elements)
        {
            if (elements == null)
            {
                return;
            }
            foreach (string name in Enum.GetNames(elements))
            {
                AddElement(view, name);
            }
            foreach (string name in Enum.GetNames(elements))
            {
                Wire(view, name);
            }
        }

        private static void AddElement(Transform view, string name)
        {
            // Registered under its enum name, which ElementName returns later. Each child is a new
            // object, so it is added to ElementNames only once.
            GameObject child = NewChild(name, view);
            ElementNames.Add(child, name);
            string subView;
            // A sub-view element gets a GuiView and a GuiElement, then its own children from the
            // mapped enum, built recursively by the same two passes. Several names share one enum:
            // DynamicDay0 through DynamicDay5 each get ElementsDynamicDay's elements. The early
            // return means a sub-view carries no typed NGUI element component.
            if (SubViewEnums.TryGetValue(name, out subView))
            {
                child.AddComponent<GuiView>();
                child.AddComponent<GuiElement>();
                AddElements(child.transform, FindEnum(subView));
                return;
            }

            Type type = ElementType(name);
            if (typeof(NGUIElementButton).IsAssignableFrom(type) || type == typeof(NGUIElementInputButton))
            {
                // A button's widget is its sprite.
                child.AddComponent<UISprite>();
            }
            // Drag items and drag listeners get a BoxCollider. HostGame.Click reports an object as
            // disabled only when it has a collider and that collider is off, so objects without a
            // collider can always be clicked.
            if (type == typeof(NGUIDraggableItem) || type == typeof(NGUIDraggedItemListener))
            {
                child.AddComponent<BoxCollider>();
            }
            // The type comes from ElementType, which falls back to plain GuiElement when no table
            // or prefix matches. Anything added before this line, such as a button's UISprite or a
            // collider, is already on the object.
            GuiElement element = (GuiElement)child.AddComponent(type);
            string key;
            // Mapped names reach their type through the "Mapped" lead. "MappedLabelLevel" is cut
            // to "LabelLevel", matches the "Label" prefix, so it becomes an NGUIElementLabel bound
            // to "Player_Level".
            if (MappedKeys.TryGetValue(name, out key))
            {
                element.MappedGameDataStr = key;
            }
            if (element is NGUIElementSwitch)
            {
                ((NGUIElementSwitch)element).OnSpriteName = "switch_on";
                ((NGUIElementSwitch)element).OffSpriteName = "switch_off";
            }
            if (element is NGUIElementToggleSprite)
            {
                ((NGUIElementToggleSprite)element).OnSpriteName = "toggle_on";
                ((NGUIElementToggleSprite)element).OffSpriteName = "toggle_off";
            }
            if (element is NGUIElementScroll)
            {
                // The grid the scroll's rows are laid out in.
                NGUIElementScroll scroll = (NGUIElementScroll)element;
                // The scroll lays out its rows in a new child named "Grid". That child is not in
                // ElementNames, so Find and Show know it as "Grid".
                scroll.Grid = NewChild("Grid", child.transform).AddComponent<UIGrid>();
                // Panel and ScrollView are read from the element's own object. Nothing added in
                // this method puts a UIPanel or UIScrollView there.
                scroll.Panel = child.GetComponent<UIPanel>();
                scroll.ScrollView = child.GetComponent<UIScrollView>();
            }
            // Cycling labels switch their text every 2 seconds of game time.
            if (element is NGUIElementLabelCycle)
            {
                ((NGUIElementLabelCycle)element).CycleIntervalSeconds = 2f;
            }
        }

        /// <summary>
        /// Resolution runs in this order: the exact-name table, then names ending in "Ribbon", then
        /// at most one leading "Element" or "Mapped" removed, then the first matching prefix, and
        /// finally GuiElement. Example: "ElementLabelTimerRound" becomes "LabelTimerRound". It
        /// matches "LabelTimer" before "Label" and so becomes an NGUIElementLabelTimer. "Switch"
        /// before "Switch"-less order matters too: "SwitchButton" is listed before "Switch", and
        /// "TabButton" before "Button", so the longer prefix wins.
        /// </summary>
        private static Type ElementType(string name)
        {
            Type type;
            if (ElementTypes.TryGetValue(name, out type))
            {
                return type;
            }
            if (name.EndsWith("Ribbon"))
            {
                return typeof(NGUIElementSprite);
            }
            string rest = name;
            foreach (string lead in new[] { "Element", "Mapped" })
            {
                // A lead is cut only when an uppercase letter follows it. "Elemental" keeps its
                // name because the letter after "Element" is lowercase, and a name that is exactly
                // "Element" is left as it is. The break ensures "ElementMappedX" loses only
                // "Element".
                if (rest.Length > lead.Length && rest.StartsWith(lead) && char.IsUpper(rest[lead.Length]))
                {
                    rest = rest.Substring(lead.Length);
                    break;
                }
            }
            foreach (KeyValuePair<string, Type> prefix in Prefixes)
            {
                if (rest.StartsWith(prefix.Key))
                {
                    return prefix.Value;
                }
            }
            return typeof(GuiElement);
        }

        /// <summary>
        /// The references a scene sets between elements: tab and switch buttons, a checkbox's tick.
        /// </summary>
        private static void Wire(Transform view, string name)
        {
            // Transform.Find with a plain name searches only the view's direct children. Wiring
            // runs while the view is being built, before the game can rename anything, so the enum
            // names still match.
            GameObject element = view.Find(name).gameObject;
            string[] group;
            // group stays null for names that are not in ButtonGroups. A tab or switch button
            // without an entry is then left unwired.
            ButtonGroups.TryGetValue(name, out group);

            NGUIElementTabButton tabButton = element.GetComponent<NGUIElementTabButton>();
            if (tabButton != null && group != null)
            {
                // Each tab gets its button and an empty GuiElements array. The first button in the
                // ButtonGroups entry becomes the default: "ElementButtonDaily" for
                // "ElementTabButtonType".
                tabButton.Tabs = group.Select(b => new DataTab { Button = Button(view, b), GuiElements = new GuiElement[0] }).ToArray();
                tabButton.DefaultTab = tabButton.Tabs[0].Button;
            }

            NGUIElementSwitchButton switchButton = element.GetComponent<NGUIElementSwitchButton>();
            if (switchButton != null && group != null)
            {
                switchButton.Buttons = group.Select(b => Button(view, b)).ToArray();
                switchButton.DefaultButton = switchButton.Buttons[0];
            }

            // The tick is the view's element named ElementSpriteTick, looked up among the same
            // direct children. A checkbox in a view without that element gets no tick.
            NGUIElementCheckbox checkbox = element.GetComponent<NGUIElementCheckbox>();
            Transform tick = view.Find("ElementSpriteTick");
            if (checkbox != null && tick != null)
            {
                checkbox.SpriteTick = tick.GetComponent<NGUIElementSprite>();
            }
        }

        /// <summary>
        /// The group's buttons are typed NGUIElementButton by the "Button" prefix. For example,
        /// "ElementButtonBuyChip" is cut to "ButtonBuyChip".
        /// </summary>
        private static NGUIElementButton Button(Transform view, string name)
        {
            return view.Find(name).GetComponent<NGUIElementButton>();
        }
    }
}
