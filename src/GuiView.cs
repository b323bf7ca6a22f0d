/*
 * Unity component for one screen or sub-screen. It holds its GUI elements by name, passes data and
 * tween dependencies to them, and offers lookup by enum identifier, activation, tweening and
 * touch-keyboard input. Elements register through RegisterElement, and Initialize forwards the
 * data manager and tween factory to each element registered so far. Activation walks the transform
 * tree to switch objects on and to make each UIWidget create its panel.
 */
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Animation.Tween;
using BranoVex.Interface.Element;
using BranoVex.Util;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class GuiView : MonoBehaviour
{
    public UIPanel ParentPanel { get; private set; }
    private TouchScreenKeyboard keyboard;
    private IMappedGameDataManager mappedGameDataManager;
    private ITweenFactory tweenFactory;
    private bool isKeyboardOpen;


    public event Action OnStart;
    public event Action<string> TextInputCallback;

    private WidgetLayer widgetLayer; 

    /// <summary>
    /// Keyed by the element's object name, while lookups use the enum identifier's ToString, so an
    /// enum member must match the object name exactly; e.g. member Title finds the element named
    /// "Title".
    /// </summary>
    protected readonly Dictionary<string, BranoVex.Interface.IGuiElement> elements = new Dictionary<string, BranoVex.Interface.IGuiElement>();

    public GameObject GameObject
    {
        get { return gameObject; }
    }

    public int ElementsCount
    {
        get { return elements.Count; }
    }
        
    void Start()
    {
        if (OnStart != null)
        {
            OnStart.Invoke();
        }
    }

    /// <summary>
    /// Only elements already registered receive the dependencies; elements registered later are not
    /// updated here.
    /// </summary>
    internal void Initialize(IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory)
    {
        this.mappedGameDataManager = mappedGameDataManager;
        this.tweenFactory = tweenFactory;

        foreach(var element in elements.Values)
        {
            element.SetDefaultGameData(mappedGameDataManager, tweenFactory);
        }
    }
    

    protected virtual string GetViewName()
    {
        return gameObject.name;
    }

    /// <summary>
    /// Caches the WidgetLayer on first use, adding one to the object if none is attached.
    /// </summary>
    public WidgetLayer GetWidgetLayer()
    {
        if (this.widgetLayer == null)
        {
            this.widgetLayer = this.gameObject.GetComponent<WidgetLayer>();
            if (this.widgetLayer == null)
            {
                this.widgetLayer = this.gameObject.AddComponent<WidgetLayer>();
            }
        }

        return this.widgetLayer;
    }

    #region KEYBOARD_INPUT

    public void OpenKeyboard(BranoVex.Interface.IGuiElement element)
    {
        keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, true, false, false, false, "Type here");
        isKeyboardOpen = true;
    }

    protected virtual void Update()
    {
        // Checked every frame. Once the keyboard reports done, the typed text goes to
        // TextInputCallback a single time and checking stops until the keyboard is opened again.
        if (isKeyboardOpen && keyboard.done)
        {
            TextInputCallback.Invoke(keyboard.text);
            isKeyboardOpen = false;
        }
    }

    #endregion
    
    public void SetActive(bool state)
    {
        if (state)
        {
            // Switching on recurses through the hierarchy, then asks each UIWidget to create its
            // panel; switching off only deactivates this object.
            Activate(transform);
            CallCreatePanel(transform);
        }
        else
        {
            gameObject.SetActive(state);
        }
    }

    
    
    /// <summary>
    /// Activates t. If any child is already active it stops there; otherwise it activates every
    /// child the same way.
    /// </summary>
    static void Activate(Transform t) {
        t.gameObject.SetActive(true);
        for(int i=0, imax = t.childCount; i < imax; i++) {
            var child = t.GetChild(i);
            if(child.gameObject.activeSelf) return;
        }
        for(int i=0, imax = t.childCount; i < imax; i++) {
            var child = t.GetChild(i);
            Activate(child);
        }
    }

    static void CallCreatePanel(Transform t) {
        var w = t.GetComponent<UIWidget>();
        if(w != null) w.CreatePanel();
        for(int i=0, imax=t.childCount; i < imax; i++) 
            CallCreatePanel(t.GetChild(i));
    }

    internal void RegisterElement(BranoVex.Interface.IGuiElement element)
    {
        // A second element with the same name replaces the first.
        elements[element.name] = element;
    }

    public T GetElement<T>(Enum elementId) where T : BranoVex.Interface.IGuiElement
    {
        return (T) elements[elementId.ToString()];
    }

    public BranoVex.Interface.IGuiElement GetElement(Enum elementId)
    {
        return elements[elementId.ToString()];
    }

    public GuiView GetSubView(Enum elementId)
    {
        return elements[elementId.ToString()].GuiView;
    }

    public GuiView[] GetSubViews(Enum elementId)
    {
        // Passing true includes inactive children, and the element's own object counts if it
        // carries a GuiView.
        return elements[elementId.ToString()].gameObject.GetComponentsInChildren<GuiView>(true).ToArray();
    }

    public ITweenActions Tween(float tweenTimeSeconds)
    {
        // Uses the factory passed to Initialize, so Initialize must have run first.
        return tweenFactory.CreateTween(this.gameObject, tweenTimeSeconds);
    }
}
