// Stand-in for NGUI's RealTime: time that ignores the time scale, taken from the engine loop.
using UnityEngine;

public class RealTime : MonoBehaviour
{
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}
