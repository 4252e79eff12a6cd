/*
 * Tracks, for one client, what still has to be sent: a full-refresh flag, a queue of up to 20
 * recent image and move updates, and a region covering older changes. When the queue is full, the
 * oldest entry's rectangle is folded into the region. Once the region holds 10000 rectangles, the
 * whole state collapses into a refresh. GetImageDiff hands out this state and clears it, and
 * GetCursorDiff does the same for cursor position and shape. While a refresh is pending, incoming
 * updates are dropped, so that diff carries only the flag with no queue or region.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// Contains the state of the single client.
    /// 
    /// !!! Note: all calls to this class should be synchronized manually by the calling code.
    /// Note: this class is not thread safe intentionally.
    /// Thread synchronization should be implemeted by the caller code.
    /// </summary>
    class ClientState
    {
        private const int MaxLenghtOfRecentUpdates = 20;

        public class CursorDiff
        {
            public CursorDiff(CursorPos? lastCursorPos, int? lastCursorShape)
            {
                LastCursorPos = lastCursorPos;
                LastCursorShape = lastCursorShape;
            }

            public CursorPos? LastCursorPos { get; private set; }
            public int? LastCursorShape { get; private set; }
        }

        public class ImageDiff
        {
            public ImageDiff(bool refresh, Queue<CachedUpdate> recentUpdates, Region updatedRegion)
            {
                Refresh = refresh;
                RecentUpdates = recentUpdates;
                UpdatedRegion = updatedRegion;
            }

            public bool Refresh { get; private set; }
            public Queue<CachedUpdate> RecentUpdates { get; private set; }
            public Region UpdatedRegion { get; private set; }
        }

        public ClientState(int clientId)
        {
            ClientId = clientId;

            // A new client starts with a pending refresh, so nothing is recorded before its first
            // image diff.
            Refresh = true;
            CurrentViewMonitor = 0;
            CurrentViewRectangle = Rectangle.Empty;
            InTextMode = false;
            RectanglesInUpdatedRegion = 0;
        }

        public void SetView(int viewMonitor, Rectangle viewRectangle)
        {
            // Only a changed rectangle forces a refresh; changing the monitor alone just updates
            // the stored value.
            if (this.CurrentViewRectangle != viewRectangle)
            {
                DoRefresh();
            }

            this.CurrentViewMonitor = viewMonitor;
            this.CurrentViewRectangle = viewRectangle;
        }

        public void SetTextMode()
        {
            InTextMode = true;
        }

        public void SetGraphicsMode()
        {
            InTextMode = false;
        }

        /// <summary>
        /// SURFACECHANGE(viewMonitor:-1 viewRect:[0,0,w,h] ) in web client.
        /// </summary>
        public bool ShowEntireDesktop
        {
            get
            {
                // True in text mode, for monitor 0, or when no view rectangle is set.
                return InTextMode || this.CurrentViewMonitor == 0 || CurrentViewRectangle.IsEmpty;
            }
        }

        public void DoRefresh()
        {
            this.Refresh = true;
            // The queue and region are dropped because the pending refresh replaces them.
            this.RecentUpdates = null;
            this.UpdatedRegion = null;
            this.RectanglesInUpdatedRegion = 0;
        }

        public void AddImage(CachedImage cachedImg)
        {
            TryEnqueueNewUpdate(cachedImg);
        }

        public void AddMoveRect(CachedMoveRect cachedMR)
        {
            TryEnqueueNewUpdate(cachedMR);
        }

        public void AddRectangle(Rectangle rect)
        {
            if (this.Refresh)
            {
                return;
            }

            bool result = AddRectangleInternal(rect);
            // A false result means the region reached its rectangle cap, so the state falls back
            // to a full refresh.
            if (!result)
            {
                DoRefresh();
                return;
            }
        }

        /// <summary>
        /// Each field holds the new value only when it changed, and null when it did not. The
        /// current values then become the baseline for the next call.
        /// </summary>
        public CursorDiff GetCursorDiff(CursorPos? currentCursorPos, int? currentCursorShape)
        {
            // The stored values start as null, so the first call with a non-null value always
            // reports it. A change to null also reports null, the same as no change.
            CursorDiff result = new CursorDiff
                (
                LastCursorPos != currentCursorPos ? currentCursorPos : null,
                LastCursorShape != currentCursorShape ? currentCursorShape : null
                );

            LastCursorPos = currentCursorPos;
            LastCursorShape = currentCursorShape;

            return result;
        }

        public ImageDiff GetImageDiff()
        {
            // The caller takes the queue and region objects. The fields are set to null rather
            // than cleared, so later updates never modify the returned objects. With Refresh now
            // false, recording starts again.
            ImageDiff result = new ImageDiff(this.Refresh, this.RecentUpdates, this.UpdatedRegion);

            this.Refresh = false;
            this.RecentUpdates = null;
            this.UpdatedRegion = null;
            this.RectanglesInUpdatedRegion = 0;

            return result;
        }

        public int ClientId { get; private set; }

        #region Private helpers

        private void TryEnqueueNewUpdate(CachedUpdate cachedUpdate)
        {
            if (this.Refresh)
            {
                return;
            }

            if (RecentUpdates == null)
            {
                RecentUpdates = new Queue<CachedUpdate>();
            }

            // Example: with 20 entries queued, a 21st update dequeues the oldest and adds its
            // rectangle to the region. For an image that rectangle is Location; for a move it is
            // To. The new update is then enqueued, keeping the count at 20.
            if (RecentUpdates.Count >= MaxLenghtOfRecentUpdates)
            {
                CachedUpdate dequeuedUpdate = RecentUpdates.Dequeue();
                Rectangle rect = dequeuedUpdate.UpdateType == CachedUpdate.CachedUpdateType.IMAGE ?
                    ((CachedImage)dequeuedUpdate).Location : ((CachedMoveRect)dequeuedUpdate).To;

                bool ok = AddRectangleInternal(rect);
                if (!ok)
                {
                    // A region overflow discards the queue as well, and the new update is not
                    // enqueued.
                    DoRefresh();
                    return;
                }
            }

            RecentUpdates.Enqueue(cachedUpdate);
        }

        /// <summary>
        /// Returns false if >= 10000 rectangles in the region.
        /// This situation means that we should refresh all the screen, backbuffer is out of date completely.
        /// </summary>
        private bool AddRectangleInternal(Rectangle rect)
        {
            if (this.UpdatedRegion == null)
            {
                UpdatedRegion = new Region(rect);
                RectanglesInUpdatedRegion = 1;
                return true;
            }

            // The first rectangle sets the count to 1, so at most 10000 rectangles are ever
            // unioned into the region.
            if (RectanglesInUpdatedRegion >= 10000)
            {
                return false;
            }

            UpdatedRegion.Union(rect);
            RectanglesInUpdatedRegion += 1;
            return true;
        }

        #endregion

        #region Private properties

        private bool Refresh { get; set; }
        private Queue<CachedUpdate> RecentUpdates { get; set; }
        private Region UpdatedRegion { get; set; }
        private int RectanglesInUpdatedRegion { get; set; }

        #endregion

        #region Properties

        private CursorPos? LastCursorPos { get; set; }
        private int? LastCursorShape { get; set; }
        public int CurrentViewMonitor { get; private set; }
        public Rectangle CurrentViewRectangle { get; private set; }
        public bool InTextMode { get; private set; }

        #endregion
    }
}
