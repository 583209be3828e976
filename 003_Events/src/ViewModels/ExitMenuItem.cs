/*
 * A fixed menu entry that leaves the current conference. A click closes it through the conference
 * manager, then sends a presentation hint to close the conference views. Selection and touch state
 * drive Alpha: 1.0 when touched or selected, 0.75 otherwise. The three commands are created on
 * first read and reused after that.
 */
namespace Events.ViewModels
{
	using System.Windows.Input;

	using Cirrious.CrossCore;
	using Cirrious.MvvmCross.ViewModels;

	using Events.Navigation.Presentation;

	internal sealed class ExitMenuItem : MvxNavigatingObject, IExitMenuItem
	{
		MvxCommand _clickCommand;
		MvxCommand _touchCommand;
		MvxCommand _unTouchCommand;
		bool _isItemSelected;
		readonly MenuItemAppearance _exitAppearance = new MenuItemAppearance { Border = MenuItemAppearance.BorderType.Top };

		public int Id
		{
			get { return -1; }
		}
		
		public double Alpha
		{
			get { return (IsItemTouched || IsItemSelected) ? 1.0 : 0.75; }
		}
		
		public string Icon
		{
			get { return "j"; }
		}

		public char IconId
		{
			get { return Icon[0]; }
		}

		public bool IsItemSelected
		{
			get { return _isItemSelected; }
			set
			{
				if (_isItemSelected != value)
				{
					_isItemSelected = value;
					// Alpha and Icon are announced together with selection because bindings read
					// them alongside it; Alpha depends directly on IsItemSelected.
					this.RaisePropertyChanged(() => IsItemSelected);
					this.RaisePropertyChanged(() => Alpha);
					this.RaisePropertyChanged(() => Icon);
				}
			}
		}
		
		public bool IsItemTouched { get; set; }
		
		public ICommand MenuButtonClick
		{
			// The null-coalescing assignment builds the command once, so every binding gets the
			// same instance.
			get { return _clickCommand = _clickCommand ?? new MvxCommand(Click); }
		}
		
		public ICommand MenuButtonTouch
		{
			get { return _touchCommand = _touchCommand ?? new MvxCommand(() => SetTouched(true)); }
		}

		public ICommand MenuButtonUntouch
		{
			get { return _unTouchCommand = _unTouchCommand ?? new MvxCommand(() => SetTouched(false)); }
		}

		public string Name
		{
			get { return Strings.Menu_exit; }
		}

		void SetTouched(bool touched)
		{
			IsItemTouched = touched;
		}

		void Click()
		{
			// The conference is closed before the hint is sent, so the presenter acts on an
			// already closed conference.
			Mvx.Resolve<IConferenceManager>().CloseConference();
			ChangePresentation(new CloseConferencePresentationHint());
		}

		public MenuItemAppearance Appearance
		{
			get { return _exitAppearance; }
		}
	}
}
