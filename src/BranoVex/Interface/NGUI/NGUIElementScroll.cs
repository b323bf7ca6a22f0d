/*
 * Wraps an NGUI scroll view together with a grid and a panel set in the Inspector. The scroll view
 * component is also fetched in Awake as Widget. ResetScrollPosition and UpdateScrollPosition only
 * set flags. LateUpdate acts on each flag once, after the frame's other updates, and then
 * refreshes the scrollbars, so several requests in one frame lead to a single pass. Enabling the
 * object requests a position update.
 */
using BranoVex.Interface.Element;
using BranoVex.Util.Precondition;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
    [RequireComponent(typeof(UIScrollView))]
    [RequireComponent(typeof(UIPanel))]
    [RequireComponent(typeof(Rigidbody))]
    public sealed class NGUIElementScroll : GuiElement, IElementScroll
    {
        private UIScrollView Widget;
        public UIGrid Grid;
        public UIPanel Panel;
        public UIScrollView ScrollView;

        public Transform Transform { get { return base.transform; } }
        public Transform ListTransform { get { return this.Grid.transform; } }

        private bool isResetScrollPos = false;
        private bool isUpdateScrollPos = false;

        private bool isPanelLateEnable = false;

        private void OnEnable()
        {
            this.UpdateScrollPosition();
        }

        /// <summary>
        /// Overrides the base LateUpdate without calling it. Deferred work uses the Inspector-set
        /// ScrollView, while ResetPosition acts at once on the fetched Widget.
        /// </summary>
        protected override void LateUpdate()
        {
            // When both are requested in one frame, the reset runs before the update.
            if(this.isResetScrollPos)
            {
                this.ScrollView.ResetPosition();
                this.ScrollView.UpdateScrollbars(true);
                this.isResetScrollPos = false;
            }

            if(this.isUpdateScrollPos)
            {
                this.ScrollView.UpdatePosition();
                this.ScrollView.UpdateScrollbars(true);
                this.isUpdateScrollPos = false;
            }
        }

        public void RefreshPanel()
        {
            this.Panel.Refresh();
        }

        public void ResetScrollPosition()
        {
            this.isResetScrollPos = true;
        }

        public void UpdateScrollPosition()
        {
            this.isUpdateScrollPos = true;
        }

        public void ResetPosition()
        {
            this.Widget.ResetPosition();
        }

        public void ResetGridTransform()
        {
            this.Grid.transform.localPosition = Vector3.zero;
        }

        public void UpdateGrid()
        {
            Preconditions.CheckNotNullCondition(this.Grid, "You can need to drag Grid into NGUIElement Scroll first to update grid..");
            
            this.Grid.Reposition();
        }

        protected override void Awake()
        {
            base.Awake();
            this.Widget = GetComponent<UIScrollView>();

            if (this.Grid != null)
            {
                // Inactive children are excluded from layout before the first reposition.
                this.Grid.hideInactive = true;
                this.UpdateGrid();
            }
        }
    }
}
