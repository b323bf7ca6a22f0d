// Stand-in for NGUI's UICenterOnChild: keeps its spring settings (no scrolling animation headless).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public float nextPageThreshold = 0f;
}
