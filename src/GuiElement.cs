/*
 * Component that links a UI object to the nearest enclosing GuiView and, optionally, to a game
 * data container. Awake parses the inspector string into a data key, caches any GuiView on the
 * same object and registers with the first ancestor that has a GuiView. SetDefaultGameData later
 * supplies the data manager and tween factory, binds the mapped container when the key is not
 * None, and initializes the object's own GuiView. Tween relies on SetDefaultGameData having run
 * first.
 */
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.Interface.Views;
using BranoVex.Util;
using UnityEngine;

public class GuiElement : MonoBehaviour, BranoVex.Interface.IGuiElement {
	private string GuiViewFoundBacking { get; set; }

	public string guiViewFound {
        get {
			return GuiViewFoundBacking;
		}
	}

	public GuiView GuiView { get; private set; }

	/// <summary>
	/// Default inspector value. SetDefaultGameData binds data only when the parsed key is not
	/// GameDataKey.None.
	/// </summary>
	private const string EmptyGameData = "None";

	[HideInInspector]
	public string MappedGameDataStr = EmptyGameData;

  protected GameDataKey MappedGameDataKey { get; set; }

	protected IMappedGameDataManager MappedGameDataManager;
	protected ITweenFactory TweenFactory;
	protected IDataContainer DataContainer;

  protected virtual void Awake() {
      MappedGameDataKey = ParseMappedGameDataKey();
      // This is the GuiView on this object itself, null if there is none. It is not the ancestor
      // view found by RegisterToView.
      GuiView = GetComponent<GuiView>();

      RegisterToView();
    }

  protected virtual void LateUpdate()
  {
    // Nothing to do here.
  }

    public void RegisterToView() {
        // The search starts at the parent, so an element never registers with a GuiView on its own
        // object.
        Transform current = transform.parent;
        do {
            var guiView = current.GetComponent<GuiView>();
            if (guiView == null) {
                current = current.parent;
                continue;
            }

            // Only the nearest ancestor GuiView receives this element. If none is found,
            // guiViewFound stays null.
            guiView.RegisterElement(this);
						GuiViewFoundBacking = guiView.name;
            break;
        } while (current != null);
    }

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}

	public GameDataKey ParseMappedGameDataKey() {
			return EnumUtil.ParseEnum<GameDataKey> (MappedGameDataStr);
	}

	public virtual void SetGameData(IDataContainer dataContainer) {
		DataContainer = dataContainer;
	}

	public virtual void OnClearedGameData(IDataContainer clearedDataContainer)
	{
	}

	public void ClearGameData() {
    // The hook receives the previous container before it is cleared. It is null if no data was
    // ever set.
    OnClearedGameData(DataContainer);
    DataContainer = null;
  }

	public void SetDefaultGameData(IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory) {
    MappedGameDataManager = mappedGameDataManager;
    TweenFactory = tweenFactory;

    if (MappedGameDataKey != GameDataKey.None) {
      SetGameData(mappedGameDataManager.GetDataContainer(MappedGameDataKey));
    }

    if (GuiView != null) {
      GuiView.Initialize(mappedGameDataManager, tweenFactory);
    }
	}

	public void SetLocalPositionX(float value) {
	  var currentPosition = transform.localPosition;
	  // The two-argument Vector3 constructor sets z to 0, so the current z is dropped. The same
	  // holds for SetLocalPositionY.
	  transform.localPosition = new Vector3(value, currentPosition.y);
	}

	public void SetLocalPositionY(float value) {
    var currentPosition = transform.localPosition;
    transform.localPosition = new Vector3(currentPosition.x, value);
	}

	public void SetLocalPosition(Vector3 position) {
    transform.localPosition = position;
	}

  public void SetLocalScale(Vector3 position) {
    transform.localScale = position;
	}

	public ITweenActions Tween(float tweenTimeSeconds) {
    // TweenFactory stays null until SetDefaultGameData has been called.
    return TweenFactory.CreateTween(gameObject, tweenTimeSeconds, null);
	}

  /// <summary>
  /// These explicit interface members expose the component's Unity name, transform and gameObject
  /// through IGuiElement.
  /// </summary>
  string BranoVex.Interface.IGuiElement.name {
    get {
      return name;
    }
  }

  Transform BranoVex.Interface.IGuiElement.transform {
    get {
      return transform;
    }
  }

  GameObject BranoVex.Interface.IGuiElement.gameObject {
    get {
      return gameObject;
    }
  }
}
