/*
 * Holds the depth offset that WidgetDepthTool adds to each widget and panel at or below this
 * object.
 */
using UnityEngine;

public class WidgetLayer : MonoBehaviour
{
    public int Layers = 1;
}
