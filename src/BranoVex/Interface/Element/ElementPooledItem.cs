/*
 * A GUI element that holds a prefab view and a set of prebuilt copies parented under it. On Awake
 * it hides the prefab and every copy. Two editor context menu commands rebuild the copies from
 * cloneCount and remove duplicates and nulls from the array.
 */
using System.Collections.Generic;
using System.Linq;
using BranoVex.Util.Precondition;
using UnityEngine;

namespace BranoVex.Interface.Element
{
	public class ElementPooledItem : GuiElement
	{
        public GuiView PrefabToClone;
        public int cloneCount;

        public GuiView[] PrefabItems;

        protected override void Awake()
        {
            base.Awake();

            // Activating and then deactivating makes Unity run Awake on objects that have never
            // been active, then leaves them hidden.
            PrefabToClone.gameObject.SetActive(true);
            PrefabToClone.gameObject.SetActive(false);
            PrefabToClone.transform.parent = transform;

            foreach (var view in PrefabItems)
            {
                view.gameObject.SetActive(true);
                view.gameObject.SetActive(false);
                view.transform.parent = transform;
            }
        }
        private void InitializeObject(GuiView view)
        {
            view.gameObject.SetActive(true);
        }
        public GuiView GetPrefabToClone()
        {
            Preconditions.CheckNotNullCondition(PrefabToClone,"There is not prefab to clone");
            return PrefabToClone;
        }
        public GuiView[] GetPrefabItems()
        {
            Preconditions.CheckNotNullCondition(PrefabItems,"There are no prefab items");
            return PrefabItems;
        }
        [ContextMenu("Validate References")]
        public void ValidatePrefabReferences()
        {
            // Duplicates go first, then nulls. The result keeps only distinct, non-null views.
            PrefabItems = PrefabItems.ToList().Distinct().ToArray();
            PrefabItems = PrefabItems.Where(x => x != null).ToArray();
        }
        [ContextMenu("Clone Prefab")]
        public void ClonePrefab()
        {
            foreach (var view in PrefabItems)
            {
                if (view != null)
                {
                    // DestroyImmediate removes the objects at once, which is needed when running
                    // from an editor context menu.
                    DestroyImmediate(view.gameObject);
                }
            }
            // Clearing leaves null entries. When cloneCount is zero or negative,
            // ValidatePrefabReferences below shrinks the array to empty.
            System.Array.Clear(PrefabItems, 0, PrefabItems.Count());
            if (cloneCount > 0)
            {
                var list = new List<GuiView>();
                for (int i = 0; i < cloneCount; i++)
                {
                    // For example, with cloneCount 3 this creates three copies of PrefabToClone at
                    // the origin. Each is reparented with scale reset to one, and PrefabItems ends
                    // up holding those three views.
                    list.Add(Instantiate(PrefabToClone, Vector3.zero, Quaternion.identity) as GuiView);
                }
                list.ForEach(view =>
                {
                    view.transform.parent = transform;
                    view.transform.localScale = Vector3.one;
                });
                PrefabItems = list.ToArray();
            }
            ValidatePrefabReferences();
        }
    }
}
