/*
 * A bindable spinner whose background is tinted with the current conference colour and which
 * raises its own SelectedItemChanged event with the chosen position. Both constructors call
 * Initialize, which resolves IConferenceManager through the Mvx container, so the container must
 * be set up before the view is inflated. The IItemsContainer implementation passes ItemsSource
 * through to the MvxSpinner base.
 */
namespace Events.Android.Controls {
    using System;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.Runtime;
    using global::Android.Util;
    using Cirrious.CrossCore;
    using IMvxAdapter = Cirrious.MvvmCross.Binding.Droid.Views.IMvxAdapter;

    public class ColoredSpinner: Cirrious.MvvmCross.Binding.Droid.Views.MvxSpinner, IItemsContainer {
        const string LTAG = "ColoredSpinner";

        public ColoredSpinner(Context context, IAttributeSet attrs) : base(context, attrs) {
            Initialize();
        }

        public ColoredSpinner(Context context): base(context, null) {
            Initialize();
        }

        void Initialize() {
            // SrcIn keeps the drawable's alpha shape and replaces its colours with the conference
            // colour; the colour string must be one that Color.ParseColor accepts.
            var backgroundImage = Context.Resources.GetDrawable(Resource.Drawable.code_backgound);
            var color = Color.ParseColor(Mvx.Resolve<IConferenceManager>().CurrentConference.Settings.ConferenceColor);
            backgroundImage.SetColorFilter(color, PorterDuff.Mode.SrcIn);
            global::Android.Views.ViewExtensions.SetBackground(this, backgroundImage);
        }

        protected override void HandleSelected(int position) {
            Log.Debug(LTAG, string.Format("HandleSelected: {0}", position));
            // Copying the delegate to a local means a handler removed on another thread cannot
            // leave a null to invoke.
            var handler = SelectedItemChanged;
            if(handler != null) {
                handler(this, new SelectedItemChangedEventArgs(position));
            }
            // Subscribers are notified before the base class handles the selection.
            base.HandleSelected(position);
        }

        protected override void OnDraw(Canvas canvas) {
            base.OnDraw(canvas);
        }

        #region Implementation of IItemsContainer

        System.Collections.IEnumerable IItemsContainer.ItemsSource {
            get { return base.ItemsSource; }
            set { base.ItemsSource = value; }
        }

        #endregion

        public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

        /// <summary>
        /// Custom <see cref="SelectedItemChanged"/> event args class.
        /// </summary>
        public sealed class SelectedItemChangedEventArgs: EventArgs {
            public SelectedItemChangedEventArgs(int position) {
                this.Position = position;
            }

            /// <summary>
            /// Gets the position of the selected item.
            /// </summary>
            public int Position { get; private set; }
        }
    }
}
