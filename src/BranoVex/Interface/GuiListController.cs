/*
 * Holds an ordered list of dynamic controllers, puts their views under a transform the subclass
 * supplies, and reapplies filters and sorting after every change. Each add or remove calls
 * UpdateItems, which enables or disables each item by the active filters, sorts with the active
 * comparison, renames the sorted game objects, then calls the OnUpdateItems hook. Filter changes
 * made through AddFilter or UpdateFilter only refilter and then call OnUpdateFilter. Subclasses
 * set filters and the sort through protected methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BranoVex.Interface {
    public abstract class GuiListController<T> : IEnumerable, IEnumerable<T> where T : GuiDynamicController {
        protected readonly List<T> Items = new List<T>();

        /// <summary>
        /// Null means no sort, so items keep the order in which they were inserted.
        /// </summary>
        private Comparison<T> activeSort;
        /// <summary>
        /// When this list is empty, TrueForAll returns true and every item is enabled.
        /// </summary>
        private List<GuiListFilter<T>> activeFilters = new List<GuiListFilter<T>>();

        protected GuiListController() {
        }

        protected abstract Transform GetParent();

        /// [IEnumerable Metadata]---------------------------------------------
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
        //--------------------------------------------------------------------/

        /// <summary>
        ///     Called after adding multiple items to items.
        /// </summary>
        protected virtual void OnUpdateItems() {
        }

        /// <summary>
        ///     Called after doing multiple filter updates.
        /// </summary>
        protected virtual void OnUpdateFilter() {
        }

        public virtual void Initialize() {
        }

        public int Count {
            get { return Items.Count; }
        }

        public T this[int i] {
            get {
                return Items[i];
            }
        }

        public bool IsEmpty() {
            return Items.Count == 0;
        }

        /// <summary>
        /// Destroys each item and empties the list without calling UpdateItems, so neither hook
        /// runs.
        /// </summary>
        public virtual void Clear() {
            foreach (T item in Items) {
                item.Destroy();
            }
            Items.Clear();
        }

        public T GetItem(int index) {
            return Items[index];
        }

        /// <summary>
        /// Each view is parented before the list changes. With an active sort, UpdateItems
        /// re-sorts, so the item ends up at its sorted position and not at the given index.
        /// </summary>
        public void AddItemAtIndex(int index, T item) {
            SetItemsParent(Enumerable.Repeat(item, 1));
            Items.Insert(index, item);
            UpdateItems();
        }

        public void AddItems(params T[] items) {
            SetItemsParent(items);
            Items.AddRange(items);
            UpdateItems();
        }

        public void InsertRangeItems(int index, params T[] items) {
            SetItemsParent(items);
            Items.InsertRange(index, items.ToArray());
            UpdateItems();
        }

        /// <summary>
        /// Walks from finish down to start + 1. With start 2 and finish 5, the items at 5, 4 and 3
        /// are removed. Going downward keeps the indices still to visit valid after each RemoveAt.
        /// </summary>
        public void RemoveRangeItems(int start, int finish, bool destroyItem = true) {
            for (int i = finish; i > start; i--) {
                T item = Items[i];
                Items.RemoveAt(i);
                if (destroyItem) {
                    item.Destroy();
                }
            }
            UpdateItems();
        }

        /// <summary>
        ///     If you use out of order.
        /// </summary>
        public void RemoveItems(IEnumerable<T> items, bool destroyItem = true) {
            // Iterates backwards so that RemoveAt never shifts an index the loop has yet to visit.
            // Contains is checked once per list item against the given sequence.
            for (int i = Items.Count() - 1; i >= 0; i--) {
                T item = Items[i];

                if (!items.Contains(item)) {
                    continue;
                }

                Items.RemoveAt(i);
                if (destroyItem) {
                    item.Destroy();
                }
            }
            UpdateItems();
        }

        public void RemoveItem(T item, bool destroyItem = true) {
            // List.Remove takes out only the first matching entry.
            Items.Remove(item);
            if (destroyItem) {
                item.Destroy();
            }
            UpdateItems();
        }

        protected virtual void UpdateItems() {
            // Filtering runs before sorting, so the enabled state is settled before the items are
            // reordered and renamed.
            ApplyFilter();
            ApplySort();
            OnUpdateItems();
        }

        private void SetItemsParent(IEnumerable<T> items) {
            foreach (T item in items) {
                // We use parent because item.View.transform.SetParent
                // is not in the .net version Unity uses
                item.View.transform.parent = GetParent();
            }
        }

        protected void ClearFilters() {
            // The enabled state of the items is not recomputed here; it stays as it was until the
            // next UpdateFilter or UpdateItems.
            activeFilters.Clear();
        }

        protected void AddFilter(params GuiListFilter<T>[] filters) {
            // Filters are appended. The same filter can be added more than once.
            activeFilters.AddRange(filters);
            UpdateFilter();
        }

        protected void UpdateFilter() {
            ApplyFilter();
            OnUpdateFilter();
        }

        private void ApplyFilter() {
            foreach (T item in Items) {
                // An item is enabled only if every active filter accepts it.
                if (activeFilters.TrueForAll(filter => filter.MeetsFilter(item))) {
                    item.Enable();
                } else {
                    item.Disable();
                }
            }
        }

        /// <summary>
        /// The comparison is stored and used again on every later UpdateItems. Pass isRename false
        /// to sort without renaming the game objects.
        /// </summary>
        protected void SetSort(Comparison<T> activeSort, bool isRename = true) {
            this.activeSort = activeSort;
            ApplySort(isRename);
        }

        private void ApplySort(bool isRename = true) {
            // With zero items or one item, neither sorting nor renaming happens.
            if (activeSort != null && Items.Count() > 1) {
                Items.Sort(activeSort);
                if (isRename) {
                    for (int i = 0; i < Items.Count; i++) {
                        // Each game object is named after its sorted index, so its name follows
                        // its position in the list.
                        Items[i].View.GameObject.name = getSortName(i);
                    }
                }
            }
        }

        private string getSortName(int count) {
            Func<int, string> prefix = (index) => {
                if (index < 10) {
                    return "000";
                }
                else if (index < 100) {
                    return "00";
                }
                else {
                    return "0";
                }
            };
            // Index 7 gives "0007", 42 gives "0042" and 123 gives "0123". From 1000 up, the prefix
            // is a single "0", as in "01234".
            return prefix(count) + count;
        }

        /// <summary>
        /// Provide easier iteration of this class without
        /// using the ItemData type.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<T> GetEnumerator() {
            // Returns the backing list's enumerator. Adding or removing items during a foreach
            // over this list throws InvalidOperationException.
            return Items.GetEnumerator();
        }
    }
}
