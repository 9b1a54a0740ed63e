/*
 * Runs a horizontally scrolling list of cells on a ScrollPanel and keeps the cell under the
 * viewport's centre as the focus item. Cells come from the creator delegate, are filled by the
 * updater delegate and sit end to end between two empty bumper panels, each half the viewport
 * wide, so the first and last cells can reach the centre. The owner must call Update every frame.
 * While the panel moves, Update picks the focus cell and fades cells by their distance from the
 * centre. Once the panel has been still for over 1000 ms, it tweens PanelX to centre the focus
 * cell. Any touch on the container cancels that tween, and a touch down or up starts or ends
 * dragging.
 */
using System;
using System.Collections.Generic;
using elsavex.HighLevel.UI.Control;
using elsavex.Util;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;

namespace TikiTerror.UI.Control {
    /// <summary>
    /// T must be a ListPanelItem, which supplies the Index, X, Width, Height, Alpha and Dispose
    /// members used below.
    /// </summary>
    public class StoreItemListController<T> where T : ListPanelItem {
        public delegate T CellCreator ();
        public delegate void CellUpdater (T cell);

        /// <summary>
        /// Raised only through the FocusItem setter, and only when the value changes; SetFocusItem
        /// and the reset in UpdateCellContent write the field directly and do not raise it.
        /// </summary>
        public event EventHandler OnFocusedListItemChanged;

        // How long should it take until we snap the list to the focus cell?
        private const long SNAP_TO_FOCUS_TIMEOUT = 1000;

        /// <summary>
        /// Duration of the easing tween that is handed to GenericFloatEffect when snapping.
        /// </summary>
        private const float SNAP_TO_FOCUS_TWEEN_TIME = 500f;

        // Currently snapped list item
        public T FocusItem {
            get {
                return focusItem;
            }
            private set {
                if (value == focusItem)
                    return;
                focusItem = value;
                EventUtil.NotifyEvent(OnFocusedListItemChanged, this);
            }
        }
        private T focusItem;

        // Total number of cells
        public int Length { 
            get {
                return length;
            }
            // Setting a new count adds or removes cells at the end of the list, then rebuilds the
            // panel.
            set {
                if (value == length)
                    return;
                length = value;
                updateListLength();
            }
        }

        private int length;
        private ScrollPanel container;
        private CellUpdater cellUpdater;
        private CellCreator cellCreator;
        private List<T> cells;

        /// <summary>
        /// PanelX as seen on the last moving frame; Update compares against it to detect scrolling.
        /// </summary>
        private float lastContainerPanelX;

        private Panel leftBumper;
        private Panel rightBumper;

        /// <summary>
        /// -1 means no still frame has been recorded yet; otherwise it holds the stopwatch
        /// milliseconds of the first still frame.
        /// </summary>
        private long panelStopTime;

        private GenericFloatEffect currentScrollAnim;

        private bool isDragging;

        public StoreItemListController (ScrollPanel container, CellUpdater cellUpdater, CellCreator cellCreator) {
            this.container = container;
            this.cellUpdater = cellUpdater;
            this.cellCreator = cellCreator;

            // Starts the idle timer unset, so the first still frame records a time instead of
            // snapping.
            panelStopTime = -1;

            container.HorizontalScroll = true;
            container.ScrollBarVisibility = ScrollBarVisibility.Invisible;

            container.TouchEventReceived += HandleContainerTouchEventReceived; 

            lastContainerPanelX = container.PanelX;

            // The bumpers must exist before updatePanelSize, which reads rightBumper to size the
            // panel.
            initBumpers();

            cells = new List<T>();

            // With no cells, the panel width is the two bumpers: a 960-wide container gives
            // bumpers of 480 each and a panel 960 wide.
            updatePanelSize();
            updateFocusCell();
        }

        private void initBumpers () {
            // A throwaway cell is created only to read its Height for the bumpers, so the creator
            // should return cells of one height.
            var testItem = cellCreator();
            leftBumper = new Panel() {
                Width = container.Width / 2f,
                Height = testItem.Height,
            };

            rightBumper = new Panel() {
                Width = leftBumper.Width,
                Height = testItem.Height,
                X = leftBumper.Width,                
            };

            // Dispose test item
            testItem.Dispose();
        }

        void HandleContainerTouchEventReceived (object sender, TouchEventArgs e)
        {

            if (e.TouchEvents.PrimaryTouchEvent.Type == TouchEventType.Down) {
                isDragging = true;
            } else if (e.TouchEvents.PrimaryTouchEvent.Type == TouchEventType.Up) {
                isDragging = false;
            }

            // User has touched screen, cancel snap to focus animation
            cancelScrollTo();
        }

        public void SetFocusItem (T item) {
            // The snap is animated; a null item makes snapToFocusCell return without scrolling.
            focusItem = item;
            snapToFocusCell(false);
        }

        /// <summary>
        /// With resetPos set, the list jumps to the start and the focus is cleared, so the focus is
        /// picked again from position 0 and then snapped to at once.
        /// </summary>
        public void UpdateCellContent (bool resetPos) {
            foreach (var cell in cells) {
                cellUpdater(cell);
            }

            if (resetPos) {
                container.PanelX = 0;
                focusItem = null;
            }

            updateFocusCell();
            snapToFocusCell(true);
        }

        public void Update () {
            // Counts as still only when PanelX is exactly unchanged and no finger is down.
            if (container.PanelX == lastContainerPanelX && !isDragging) {
                // We are not currently scrolling

                if (panelStopTime < 0) {
                    // This is the first frame the list is not scrolling
                    panelStopTime = StopWatchUtil.StopWatch.ElapsedMilliseconds;
                } else {
                    // Check if the user timed out
                    if (StopWatchUtil.StopWatch.ElapsedMilliseconds - panelStopTime > SNAP_TO_FOCUS_TIMEOUT) {
                        // The tween moves PanelX, so the following frames take the moving branch
                        // and reset the idle timer.
                        snapToFocusCell(false);
                    }
                }

            } else {
                // We are currently scrolling

                // Update the visuals to match the scroll position
                updateFocusCell();
                updateCellVisuals();

                // Reset counter
                panelStopTime = -1;
                lastContainerPanelX = container.PanelX;
            }
        }

        private void updateCellVisuals () {
            // Midpoint of the viewport panel
            float vpMidpoint = container.Width / 2f;

            // Midpoint of the scrollable panel
            float midpoint = Math.Abs(container.PanelX) + vpMidpoint;

            foreach (var cell in cells) {
                var cellMidpoint = cell.X + cell.Width * 0.5f;
                // With a 960-wide viewport, a cell centre 240 away gives 1 - 240/480 = 0.5; the
                // floor keeps every farther cell at 0.5.
                var alpha = 1 - FMath.Abs(midpoint - cellMidpoint) / vpMidpoint;
                cell.Alpha = FMath.Max(alpha, 0.5f);
            }
        }

        private void updateFocusCell () {
            // Midpoint of the viewport panel
            float vpMidpoint = container.Width / 2f;

            // Midpoint of the scrollable panel
            float midpoint = Math.Abs(container.PanelX) + vpMidpoint;

            T newCell = null;
            foreach (var cell in cells) {
                // Cells are in X order, so the first one whose right edge reaches the midpoint
                // lies under the centre: a cell at X 480 with width 200 ends at 680, which is at
                // least 580.
                if (cell.X + cell.Width >= midpoint) {
                    newCell = cell;
                    break;
                }
            }

            // No cell is found when the midpoint lies past the last cell's right edge, inside the
            // right bumper.
            if (cells.Count > 0 && newCell == null) {
                Console.WriteLine("WARNING: Something went wrong when finding a focus cell");
            }

            // Assigned through the property so listeners hear about a change.
            FocusItem = newCell;
        }

        private void updateListLength () {
            // A positive difference adds that many cells at the end; a negative one removes that
            // many from the end.
            var amount = length - cells.Count;

            // Only add/remove one cell at a time
            for (int i = 0; i < Math.Abs(amount); i++) {
                if (amount > 0) {
                    addNewCell();
                } else {
                    removeCell();
                }
            }

            updatePanelSize();
        }

        /// <summary>
        /// Rebuilds the child order as left bumper, the cells in list order, then right bumper. The
        /// panel width ends at the right bumper.
        /// </summary>
        private void updatePanelSize () {
            // Remove items so we can add them in correct order again
            container.RemoveChild(leftBumper);
            container.RemoveChild(rightBumper);
            foreach (var cell in cells) {
                container.RemoveChild(cell);
            }

            // For some reason the effect doesn't work very well if these aren't in the right order =(
            container.PanelWidth = rightBumper.X + rightBumper.Width;
            container.PanelHeight = rightBumper.Height;

            container.AddChildLast(leftBumper);
            foreach (var cell in cells) {
                container.AddChildLast(cell);
            }
            container.AddChildLast(rightBumper);
        }

        private void addNewCell () {
            // Reformat right bumper to make space for new cell
            var cell = cellCreator();
            // Index is the cell's position in the list.
            cell.Index = cells.Count;

            cells.Add(cell);

            // The new cell takes the right bumper's old spot, and the bumper shifts right by the
            // cell's width, so the cells stay contiguous.
            cell.X = rightBumper.X;
            rightBumper.X += cell.Width;

            // Add cell to container
            container.InsertChildBefore(cell, rightBumper);
        }

        private void removeCell () {
            var lastIndex = cells.Count - 1;
            var cell = cells[lastIndex];

            // Remove cell from container
            container.RemoveChild(cell);

            // Move right bumper back
            rightBumper.X -= cell.Width;

            // Delete cell
            cell.Dispose();
            // The cell is disposed first and then dropped from the list; the right bumper has
            // already moved back by its width.
            cells.RemoveAt(lastIndex);
        }

        private void snapToFocusCell (bool immediate) {
            if (focusItem == null)
                return;

            // Mid point of scroll panel
            var pivot = -(focusItem.X + focusItem.Width / 2f);

            // Align it with midpoint of container
            var targetX = pivot + container.Width / 2f;

            scrollTo(targetX, immediate);
        }

        private void cancelScrollTo () {
            if (currentScrollAnim != null) {
                currentScrollAnim.Stop();
            }
        }

        private void scrollTo (float targetX) {
            scrollTo(targetX, false);
        }

        private void scrollTo (float targetX, bool immediate) {
            // Cancel any current scroll animations
            cancelScrollTo();

            // An immediate jump sets PanelX with no tween; the next Update sees the change and
            // refreshes focus and visuals.
            if (immediate) {
                container.PanelX = targetX;
                return;
            }

            // Eases from the current PanelX, read through the getter, to targetX, writing each
            // step back through the setter.
            currentScrollAnim = new GenericFloatEffect(targetX, () => container.PanelX, val => container.PanelX = val, SNAP_TO_FOCUS_TWEEN_TIME, AnimationUtility.EaseOutCubicInterpolator);
            currentScrollAnim.EffectStopped += HandleCurrentScrollAnimEffectStopped;
            currentScrollAnim.Start();
        }

        void HandleCurrentScrollAnimEffectStopped (object sender, EventArgs e)
        {
            // Clearing the reference lets cancelScrollTo skip stopping an effect that has already
            // finished.
            currentScrollAnim = null;
        }
    }
}
