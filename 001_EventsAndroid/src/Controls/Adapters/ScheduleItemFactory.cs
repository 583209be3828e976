/*
 * Builds and feeds the tiles of a schedule grid. The constructor marks every item and track model
 * NotLoaded and wraps each track in a Node with a pixel rect. It then loads the items into a
 * TreeHolder indexed by location columns, followed by the tracks that have no item over the middle
 * of their rect. A host view asks ModelsToAddForRectNew which nodes fall inside its viewport and
 * calls CreateView for each node; CreateView inflates or reuses the view class that matches the
 * model and prerenders it with the node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Util;
using Events.Domain;
using Events.Data.Domain;
using Android.App;
using Events.Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Events.Android.Controls.Adapters
{
    [Obsolete ("Bad implementation of android ViewGroup implementation: ScheduleViewNew")]
    public class ScheduleItemFactory
    {
        private List<Node> Tracks;
        private TreeHolder _holder;
        private int _locationWidth;

        public ScheduleItemFactory(IEnumerable<ScheduledViewModel> items, IBindingInflater inflater, int locations, int locationWidth, List<NewTrackViewModel> tracks)
        {

            foreach (var item in items)
            {
                // Resetting the state lets the host treat every model as needing a new view,
                // because it only creates views for nodes whose state is NotLoaded.
                item.ViewState = ViewState.NotLoaded;
            }

            foreach (var track in tracks)
            {
                ((ScheduledViewModel)track).ViewState = ViewState.NotLoaded;
            }


            Tracks = new List<Node>(tracks.Select(track => new Node(new RectExtension().FromModel(track), track)));

            _holder = new TreeHolder(locations);
            _locationWidth = locationWidth;
            // Items go in before tracks, so VisibleTracks is checked against a holder that already
            // contains every item.
            _holder.Add(items);
            _holder.Add(VisibleTracks.Select(node => node.Model));

            Infalter = inflater;
        }

        public IBindingInflater Infalter { get; set; }

        public void Reset()
        {
            _holder.Reset();
        }

        /// <summary>
        /// Shrinks r to a middle band. Bottom moves up by a third of the height, and then Height()
        /// is called again, so Top moves down by half of the already shortened height. If Height()
        /// is Bottom minus Top, Top 0 and Bottom 90 give Bottom 60 and then Top 30.
        /// </summary>
        private NodeRect CuttedRec(NodeRect r)
        {
            r.Bottom -= r.Height() / 3;
            r.Top += r.Height() / 2;

            return r;
        }

        /// <summary>
        /// Recomputed on every read. A track is kept only when the holder finds nothing in the
        /// middle band of its rect, so tracks overlapped there are left out.
        /// </summary>
        public IEnumerable<Node> VisibleTracks
        {
            get
            {
                return Tracks.Where(track =>
                    !ModelsToAddForRectNew(CuttedRec(track.Rect)).Any()
                );
            }
        }

        /// <summary>
        /// Turns the pixel rect into a column range before searching. Left is divided by the column
        /// width and Right is rounded up, so partly covered columns count: with width 100, Left 200
        /// and Right 520 give columns 2 to 6.
        /// </summary>
        public List<Node> ModelsToAddForRectNew(NodeRect rect)
        {
            var fromLocation = rect.Left / _locationWidth;
            var toLocation = (int)Math.Ceiling(rect.Right / (float)_locationWidth);

            return _holder.Search(fromLocation, toLocation, rect.Top, rect.Height());
        }

        /// <summary>
        /// Track models always get a freshly inflated TrackTitleView. The other styles reuse
        /// convertView when it already has the matching view class and inflate one otherwise. An
        /// unknown style, or an inflated view of the wrong class, throws ArgumentException. Every
        /// returned view has been prerendered with the node.
        /// </summary>
        public ScheduledEventView CreateView(Node model, View convertView, ViewGroup parent)
        {
            ScheduledEventView view = null;

            if (model.Model is NewTrackViewModel)
            {
                using (Infalter.BindingContext())
                {
                    if(view == null)
                        view = Infalter.Inflate(Resource.Layout.track_title_item) as TrackTitleView;
                }
            }
            else
            {
                switch (model.Model.Type)
                {
                    case EventStyle.Filler:
                    {
                        view = convertView as FillerView;

                        using (Infalter.BindingContext())
                        {
                            if(view == null)
                                view = Infalter.Inflate(Resource.Layout.filler_item) as FillerView;
                        }

                        break;
                    }
                    case EventStyle.Track:
                    {
                        view = convertView as TrackEventView;
                        using (Infalter.BindingContext())
                        {
                            if(view == null)
                                view = Infalter.Inflate(Resource.Layout.track_event_item) as TrackEventView;
                        }
                        break;
                    }
                    case EventStyle.Common:
                    {
                        view = convertView as CommonEventView;
                        using (Infalter.BindingContext())
                        {
                            if(view == null)
                                view = Infalter.Inflate(Resource.Layout.common_event_item) as CommonEventView;    
                        }
                        break;
                    }
                    case EventStyle.Report:
                    {
                        view = convertView as ScheduleReportView;
                        using (Infalter.BindingContext())
                        {
                            if(view == null)
                                view = Infalter.Inflate(Resource.Layout.schedule_report_view) as ScheduleReportView;
                        }
                        break;
                    }
                    default: throw new ArgumentException("This viewtype is not supported", "model");
                }
            }

            if (view == null)
            {
                throw new ArgumentException("This viewtype is not supported");
            }


            view.Prerender(model);

            return view;
        }
    }
}
