using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    // Accumulates changes in 'refresh' and 'rectangle to repaint', i.e.
    // use this class to cache/merge repaint changes and request them once per interval.
    internal class UpdatesDiff
    {
        /// <summary>
        /// Starts with Refresh set, so the first GetUpdates asks for a full repaint.
        /// </summary>
        public UpdatesDiff(int id)
        {
            Id = id;
            Refresh = true;
        }

        public void DoRefresh()
        {
            Refresh = true;
            // A full refresh supersedes any collected rectangles, so they are dropped.
            UpdatedRegion = null;
        }

        public void AddRectangle(Rectangle rect)
        {
            // While a refresh is pending, rectangles add nothing and are ignored.
            if (Refresh)
            {
                return;
            }

            if (UpdatedRegion == null)
            {
                UpdatedRegion = new Region();
            }

            UpdatedRegion.Union(rect);
        }

        // Normalizes changes into a 'refresh' state if it is different
        // or 'refresh rectangles' or 'none' otherwise. Then resets internal state.
        public Diff GetUpdates()
        {
            // The Diff takes over the current region. This object then starts from an empty state.
            var updates = new Diff(Refresh, UpdatedRegion);

            Refresh = false;
            UpdatedRegion = null;

            return updates;
        }

        public int Id { get; private set; }

        private bool Refresh { get; set; }

        // Region instead of Rectangle or RectangleF[]
        // because it implements union and get rectangles extension methods, that we need
        private Region UpdatedRegion { get; set; }

        public class Diff
        {
            public Diff(bool refresh, Region updatedRegion)
            {
                Refresh = refresh;
                UpdatedRegion = updatedRegion;
            }

            public bool Refresh { get; private set; }

            public Region UpdatedRegion { get; private set; }

            private RectangleF[] RectangleFList_;
            public RectangleF[] RectangleFList
            {
                get
                {
                    if (RectangleFList_ != null)
                    {
                        return RectangleFList_;
                    }

                    if (UpdatedRegion != null)
                    {
                        // The identity matrix keeps the scans in surface coordinates. The list is
                        // built once and cached, and stays null when there is no region.
                        RectangleFList_ = UpdatedRegion.GetRegionScans(new System.Drawing.Drawing2D.Matrix());
                    }

                    return RectangleFList_;
                }
            }
        }
    }

}
