/*
 * Gives each widget and panel under this object a depth equal to its distance in the hierarchy
 * from this object, then adds the Layers value of every active WidgetLayer at or above it. Refresh
 * does all the work. Awake calls it, both SetWidgetsLayer methods call it after changing offsets,
 * and Update calls it in edit mode while autoDepth is on.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WidgetDepthTool : MonoBehaviour
{
    private UIWidget[] childWidgets;
    private UIPanel[] childPanels;
    
    public bool autoDepth = true;
    
    void Awake()
    {
        Refresh();
    }
    
    void Update()
    {
        if (Application.isPlaying == false)
        {
            if (autoDepth == true)
            {
                // GetComponentsInChildren returns a new array on each call, so this reference
                // comparison never finds the two equal and Refresh runs on every edit-mode frame.
                if (childWidgets != GetComponentsInChildren<UIWidget>(true))
                    Refresh();
            }
        }
    }
    
    public void SetWidgetsLayerWithStep(int layerToSet, params WidgetLayer[] layers)
    {
        for ( int i = 0; i < layers.Length; i++ )
        {
            WidgetLayer layer = layers[i];
            // Offsets grow in steps: layerToSet 10 with three layers gives 10, 20 and 30.
            layer.Layers = layerToSet * ( i + 1 );
        }
        
        Refresh();
    }
    
    public void SetWidgetsLayer(int layerToSet, params WidgetLayer[] layers)
    {
        foreach(WidgetLayer layer in layers)
            layer.Layers = layerToSet;
        
        Refresh();
    }
    
    public void Refresh()
    {
        int maxDepth = 1;
        
        childWidgets = GetComponentsInChildren<UIWidget>(true);
        childPanels = GetComponentsInChildren<UIPanel>(true);
        
        foreach (UIWidget childWidget in childWidgets)
        {
            // A direct child gets depth 1 and its own child gets 2. The walk stops at this
            // transform, or at the root for a component on this object itself.
            int depth = 1;
            Transform parent = childWidget.transform.parent;
            
            while (parent != this.transform && parent != null)
            {
                parent = parent.parent;
                ++depth;
            }
            
            childWidget.depth = depth;
            
            if (maxDepth < depth)
                maxDepth = depth;
        }
        
        foreach (UIPanel childPanel in childPanels)
        {
            int depth = 1;
            Transform parent = childPanel.transform.parent;
            
            while (parent != this.transform && parent != null)
            {
                parent = parent.parent;
                ++depth;
            }
            
            childPanel.depth = depth;
            
            if (maxDepth < depth)
                maxDepth = depth;
        }
        
        // Base depths are recomputed before offsets are added, so repeated refreshes do not
        // compound them, while nested layers add up: a depth-3 widget under layers of 10 and 20
        // ends at 33.
        WidgetLayer[] widgetLayers = GetComponentsInChildren<WidgetLayer>();
        
        foreach (WidgetLayer widgetLayer in widgetLayers)
        {
            // These locals hide the fields of the same name, which keep the arrays for the whole
            // hierarchy.
            UIWidget[] childWidgets = widgetLayer.GetComponentsInChildren<UIWidget>(true);
            UIPanel[] childPanels = widgetLayer.GetComponentsInChildren<UIPanel>(true);
            
            foreach (UIWidget widget in childWidgets)
                widget.depth = widget.depth + widgetLayer.Layers;
            
            foreach (UIPanel panel in childPanels)
                panel.depth = panel.depth + widgetLayer.Layers;
        }
    }
    
}
