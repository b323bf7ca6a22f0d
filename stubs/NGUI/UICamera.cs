// Stand-in for NGUI's UICamera, reduced to the one piece of its event state the stand-ins read:
// hoveredObject, the object under the pointer. The host sets it before sending OnDragEnd to a dragged item.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
}
