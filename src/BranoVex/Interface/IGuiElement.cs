/*
 * Contract for a GUI element: view registration, active state, local position and scale setters,
 * game-data binding and a tween builder over the element.
 */
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.Interface.Views;
using UnityEngine;
namespace BranoVex.Interface
{
	public interface IGuiElement
	{
		/// <summary>
		/// These lowercase members share the names and types of Unity Component's name, transform
		/// and gameObject, so a MonoBehaviour subclass already supplies them.
		/// </summary>
		string name { get; }
		Transform transform { get; }
		GameObject gameObject { get; }
		string guiViewFound { get; }
		GuiView GuiView { get; }
		GameDataKey ParseMappedGameDataKey();
		void RegisterToView();
		void SetActive(bool active);
		void SetLocalPosition(Vector3 position);
		void SetLocalPositionY(float value);
		void SetLocalPositionX(float value);
		void SetLocalScale(Vector3 position);
		/// <summary>
		/// Receives the data manager and tween factory as arguments.
		/// </summary>
		void SetDefaultGameData(IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory);
		void ClearGameData();
		void SetGameData(IDataContainer dataContainer);
		ITweenActions Tween(float tweenTimeSeconds);
	}
}
