// Stand-in for NGUI's UIRoot: marks the root of the NGUI tree.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
