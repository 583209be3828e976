/*
 * A horizontal strip of tabs built from SegmentItemViewModel items, each shown as either an icon
 * or an upper-cased title inside its own RelativeLayout. Setting ItemsSource copies the items
 * under a lock, and NotifyDataChanged then rebuilds every child and selects the first one. A click
 * finds the position of the tapped child, moves the selection and raises SelectedItemChanged,
 * while SetSelection moves the selection without raising the event. Each child's Tag holds an
 * ItemViewState that SetHighlighted reads to swap the background and the icon or text color. The
 * highlighted background is built once from the current conference color and shared by all tabs.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using SelectedItemChangedEventArgs = Events.Android.Controls.ColoredSpinner.SelectedItemChangedEventArgs;
using Events.Logging;
using Events.ViewModels;
using Java.Lang;

namespace Events.Android.Controls
{
	using System;
	using System.Collections;
	using System.Linq;

	internal class TabView : LinearLayout, IItemsContainer
	{
		readonly ILogger _logger = LoggerFactory.Create<TabView>();

		Drawable _highlightedBackground;

		/// <summary>
		/// Instances come from Create, which sets the orientation and the vertical centering.
		/// </summary>
		private TabView(Context context) : base(context)
		{
		}

		public static TabView Create(Context context)
		{
			var self = new TabView(context);

			self.Orientation = Orientation.Horizontal;
			self.SetGravity(GravityFlags.CenterVertical);

			return self;
		}

		public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

		readonly List<SegmentItemViewModel> _source = new List<SegmentItemViewModel>();

		/// <summary>
		/// The getter returns a snapshot array, so callers cannot change _source; the setter
		/// ignores null and keeps the current tabs.
		/// </summary>
		IEnumerable IItemsContainer.ItemsSource
		{
			get
			{
				IEnumerable result = null;

				lock (_source)
				{
					result = _source.ToArray();
				}
				return result;
			}
			set
			{
				if (value != null)
				{
					lock (_source)
					{
						_source.Clear();
						_source.AddRange(value.Cast<SegmentItemViewModel>());
					}
					NotifyDataChanged();
				}
			}
		}

		/// <summary>
		/// -1 means no tab is selected, and it stays so until items exist.
		/// </summary>
		int _selectedIndex = -1;

		public int SelectedIndex
		{
			get
			{
				return _selectedIndex;
			}
			private set
			{
				// Setting the same index again does nothing, so no highlighting is redone.
				if (Equals(_selectedIndex, value))
				{
					return;
				}

				_selectedIndex = value;

				// The valid range is 0 to ChildCount-1; for example, with 3 tabs, position 3
				// throws with the message "position=3; range: [0; 3]".
				if (_selectedIndex < 0 || _selectedIndex >= ChildCount)
				{
					throw new ArgumentOutOfRangeException(string.Format("arg: position={2}; range: [{0}; {1}])", 0, ChildCount, _selectedIndex));
				}

				// Every child is updated, so only the selected tab is highlighted afterwards.
				for (int i = 0; i < this.ChildCount; i++)
				{
					var view = GetChildAt(i);
					SetHighlighted(view, i == _selectedIndex);
				}
			}
		}

		void SetHighlighted(View view, bool highlighted)
		{
			// The Tag must be the ItemViewState set by CreateTabView.
			var itemViewState = view.Tag as ItemViewState;

			view.SetBackground(highlighted ? GetHighlightedBackground() : null);

			itemViewState.Highlighted = highlighted;

			// dynamic is used because the child is either an ImageView or a TextView, and the
			// calls below are bound at runtime to whichever one it is.
			dynamic child = (view as ViewGroup).GetChildAt(0);

			if (itemViewState.IsImage)
			{
				// GetIdentifier returns 0 when no drawable has that name. Without a
				// "<name>_pressed" drawable, the base icon is tinted white or black and dimmed to
				// 55% when not highlighted. Otherwise, for an icon "map", "map_pressed" is shown
				// when the tab is highlighted.
				if (GetResourceByName(itemViewState.ImageName + "_pressed") == 0)
				{
					child.SetImageResource(GetResourceByName(itemViewState.ImageName));
					child.SetColorFilter(highlighted ? Color.White : Color.Black, PorterDuff.Mode.SrcIn);
					child.Alpha = highlighted ? 1f : 0.55f;
				}
				else
				{
					int resourceId = GetResourceByName(highlighted ? itemViewState.ImageName + "_pressed" : itemViewState.ImageName);
					child.SetImageResource(resourceId);
				}
			}
			else
			{
				child.SetTextColor(highlighted ? Color.White : Color.Black);
			}

			view.Tag = itemViewState;

			view.Invalidate();
		}

		Drawable GetHighlightedBackground()
		{
			// The layers are cached for the life of this TabView, so a later change of conference
			// color is not picked up.
			if (_highlightedBackground == null)
			{
				var shadow = new GradientDrawable();

				shadow.SetShape(ShapeType.Rectangle);

				var highlightColor = Color.ParseColor(GetConferenceColor());

				shadow.SetColor(highlightColor.ToArgb());

				var subHighlightColor = highlightColor;
				// An alpha of 153 out of 255 is 60% opacity.
				subHighlightColor.A = 153;

				var highlight = new GradientDrawable();
				highlight.SetColor(subHighlightColor.ToArgb());
				highlight.SetBounds(0, 0, 0, 15);

				var background = new ColorDrawable(Color.White);

				// The layers are drawn in order. The white layer is inset from the bottom, so a
				// solid conference-color line of HighlightLineBottomOffset shows below it, and the
				// 60% highlight tints the white area above that line.
				var layer = new LayerDrawable(new Drawable[] { shadow,
															   background,
															   highlight });

				layer.SetLayerInset(1, 0, 0, 0, TabDimensions.HighlightLineBottomOffset);
				layer.SetLayerInset(2, 0, 0, 0, TabDimensions.HighlightLineBottomOffset);

				_highlightedBackground = layer;
			}

			return _highlightedBackground;
		}

		public void NotifyDataChanged()
		{
			_logger.Debug("Data changed");

			RemoveAllViews();

			SegmentItemViewModel[] cachedItems = null;

			// Items are copied under the lock so that the views are created outside it.
			lock (_source)
			{
				cachedItems = _source.ToArray();
			}

			foreach (var view in cachedItems.Select(CreateTabView))
			{
				AddView(view);
			}

			// Children are never emptied without a reset; _selectedIndex is cleared first so the
			// equality check does not skip highlighting the new first tab.
			if (ChildCount > 0)
			{
				_selectedIndex = -1;
				SelectedIndex = 0;
			}

			Invalidate();
		}

		View CreateTabView(SegmentItemViewModel model)
		{
			var layout = new RelativeLayout(Context);

			var itemViewState = new ItemViewState { Highlighted = false,
													ImageName = model.IconName };

			// A non-blank icon name makes an image tab. Otherwise a text tab is made from Title,
			// which must then be non-null for ToUpperInvariant.
			if (!string.IsNullOrWhiteSpace(model.IconName))
			{
				// LayoutParams here is the inherited LinearLayout type, because the tab is a child
				// of this LinearLayout.
				layout.LayoutParameters = new LayoutParams(TabDimensions.ImageWidth, TabDimensions.ItemHeight);

				var imageView = new ImageView(Context);
				imageView.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

				int resourceId = GetResourceByName(model.IconName);

				imageView.SetImageResource(resourceId);
				imageView.SetScaleType(ImageView.ScaleType.Center);

				layout.AddView(imageView);

				itemViewState.IsImage = true;
			}
			else
			{
				layout.LayoutParameters = new LayoutParams(TabDimensions.TextWidth, TabDimensions.ItemHeight);

				var textView = new TypefacedTextView(Context);
				textView.SetDefaultFont();
				textView.SetTextSize(ComplexUnitType.Sp, 14);
				textView.SetLines(1);
				// The title is kept to one line and cut with an ellipsis at the end.
				textView.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
				textView.SetPadding(TabDimensions.TextPadding, 0, TabDimensions.TextPadding, 0);

				var textLayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                textLayoutParams.AddRule(LayoutRules.CenterInParent);
				textView.LayoutParameters = textLayoutParams;

				textView.SetText(model.Title.ToUpperInvariant(), TextView.BufferType.Normal);
				textView.SetTextColor(Color.Black);

				layout.AddView(textView);
			}

			layout.Tag = itemViewState;
			// All tabs share one handler, which works out the position from the sender.
			layout.Click += OnItemClick;

			return layout;
		}

		void OnItemClick(object sender, EventArgs e)
		{
			// If the sender is not found among the children, position 0 is used.
			var clickedPosition = 0;

			for (int i = 0; i < ChildCount; i++)
			{
				if (GetChildAt(i).Equals(sender))
				{
					clickedPosition = i;
					break;
				}
			}

			SelectedIndex = clickedPosition;

			// The event is raised even when the tapped tab was already selected, because only the
			// setter returns early.
			var handler = SelectedItemChanged;
			if (handler != null)
			{
				SelectedItemChanged(this, new SelectedItemChangedEventArgs(SelectedIndex));
			}
		}

		Java.Lang.Object IItemsContainer.SelectedItem
		{
			get
			{
				// With no tabs, SelectedIndex is -1 and GetChildAt returns null.
				return GetChildAt(SelectedIndex);
			}
		}

		void IItemsContainer.SetSelection(int position)
		{
			// A position out of range throws from the SelectedIndex setter.
			if (SelectedIndex != position)
			{
				SelectedIndex = position;
			}
		}

		int GetResourceByName(string name)
		{
			// Returns 0 when the package has no drawable with that name.
			return Context.Resources.GetIdentifier(name, "drawable", Context.PackageName);
		}

		static string GetConferenceColor()
		{
			// Read on the first highlight, so a conference manager with a current conference must
			// be registered by then.
			return Mvx.Resolve<IConferenceManager>().CurrentConference.Settings.ConferenceColor;
		}

		/// <summary>
		/// Derives from Java.Lang.Object so that it can be stored in View.Tag.
		/// </summary>
		class ItemViewState : Java.Lang.Object
		{
			public ItemViewState() { }

			public bool Highlighted { get; set; }

			public bool IsImage { get; set; }

			public string ImageName { get; set; }
		}

		static class TabDimensions
		{
			/// <summary>
			/// Converts dp to pixels with the display density, once on first use of the class; for
			/// example, 56dp at density 2 gives 112px.
			/// </summary>
			public static readonly int ItemHeight = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 56, Application.Context.Resources.DisplayMetrics);

			public static readonly int ImageWidth = (int)Application.Context.Resources.GetDimension(Resource.Dimension.segmentIconWidthAndroid);

			public static readonly int TextWidth = (int)Application.Context.Resources.GetDimension(Resource.Dimension.segmentTextWidthAndroid);

            public static readonly int TextPadding = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 6, Application.Context.Resources.DisplayMetrics);

			public static readonly int HighlightLineBottomOffset = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 4, Application.Context.Resources.DisplayMetrics);
		}
	}
}
