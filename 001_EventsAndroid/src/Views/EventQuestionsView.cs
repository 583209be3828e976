/*
 * Hosts an event's question list, with a text box and a send button for posting a new question.
 * Lifecycle methods pair up their subscriptions: property changes run from OnStart to OnStop, and
 * question-posted notices and the view model's auto-update run from OnResume to OnPause. The
 * keyboard opens by itself only when the list is empty. It opens at once, or after the first
 * QuestionsLoaded event if questions are still loading. Sending and the header's extra action both
 * hide the keyboard before running their commands.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Events.ViewModels;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Android.Content;
using Events.Android.Utils;
using Cirrious.MvvmCross.ViewModels;
using Events.Extensions;
using System.ComponentModel;
using Events.Logging;

namespace Events.Android.Views
{
    internal sealed class EventQuestionsView : BaseFragmentView<EventQuestionListViewModel>
    {
        private readonly ILogger _logger = LoggerFactory.Create<EventQuestionsView>();
        /// <summary>
        /// This Handler is bound to the looper of the thread that creates the fragment, and it is
        /// used to defer showing the keyboard.
        /// </summary>
        private readonly Handler _handler = new Handler();
         
        /// <summary>
        /// Black at alpha 66 of 255 gives the faint tint the send button shows while sending is not
        /// allowed.
        /// </summary>
        private static readonly global::Android.Graphics.Color DisabledSendButtonColor = global::Android.Graphics.Color.Argb(66, 0, 0, 0);

        public EventQuestionsView()
        {
        }

        protected override View CreateView(IMvxAndroidBindingContext bindingContext, ViewGroup root, Bundle savedState)
        {
            var view = bindingContext.BindingInflate(Resource.Layout.event_questions_view, null, false);

            var message = view.FindViewById<EditText>(Resource.Id.NewMessageEditText);
            var sendButton = view.FindViewById<ImageButton>(Resource.Id.SendButton);
            var header = view.FindViewById<Controls.NavigationHeader>(Resource.Id.NavigationHeader);
            
            // Blocks line breaks in the question text.
            message.AddTextChangedListener(EditTextDisableCharacters.CreateNewLineDisabledListener());

            // The button starts with the disabled tint, and OnViewModelPropertyChanged switches it
            // whenever CanSend changes.
            sendButton.SetColorFilter(DisabledSendButtonColor, PorterDuff.Mode.SrcIn);
            sendButton.Click += (sender, e) =>
            {
                HideKeyboard();
                ViewModel.PostQuestionMessageCommand.Execute(null);
            };

            header.AdditionalClickCommand = new MvxCommand(() =>
            {
                HideKeyboard();
                ViewModel.AdditionalClickCommand.Execute(null);
            });

            return view;
        }

        private void ViewModel_QuestionsLoaded(object sender, EventArgs e)
        {
            // The handler is one-shot and detaches itself. The keyboard step is posted so that it
            // runs after the current event handling has finished.
            ViewModel.QuestionsLoaded -= ViewModel_QuestionsLoaded;
            _handler.Post(ShowKeyboardIfNeeded);
        }

        public override void OnStart()
        {
            base.OnStart();
            if (ViewModel.LoadingNow)
            {
                // Removing before adding keeps a single subscription if OnStart runs again while
                // loading is still under way.
                ViewModel.QuestionsLoaded -= ViewModel_QuestionsLoaded;
                ViewModel.QuestionsLoaded += ViewModel_QuestionsLoaded;
            }
            else
            {
                ShowKeyboardIfNeeded();
            }
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel.QuestionPosted += OnQuestionPosted;
            ViewModel.StartAutoUpdate();
            if (View != null)
            {
                // Puts back any unsent text that the view model holds.
                View.FindViewById<EditText>(Resource.Id.NewMessageEditText).Text = ViewModel.NewQuestionMesssage;
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            HideKeyboard();
            ViewModel.QuestionPosted -= OnQuestionPosted;
            ViewModel.StopAutoUpdate();
        }

        public override void OnStop()
        {
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;

            base.OnStop();
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (NameOf.Property<EventQuestionListViewModel>(vm => vm.CanSend) == e.PropertyName)
            {
                // When CanSend is true the button gets the conference color, parsed from its
                // string; when it is false the button gets the disabled tint.
                var color = ViewModel.CanSend? global::Android.Graphics.Color.ParseColor(ViewModel.ConferenceColor): DisabledSendButtonColor;
                View.FindViewById<ImageButton>(Resource.Id.SendButton).SetColorFilter(color, PorterDuff.Mode.SrcIn);
            }
        }

        private void ShowKeyboardIfNeeded()
        {
            // Count() enumerates Items. For example, zero questions gives true, and the keyboard
            // opens so the user can ask the first question.
            bool shouldShowKeyboard = ViewModel.Items.Count() == 0;
            _logger.Debug("Should show keyboard = {0}", shouldShowKeyboard);
            if (shouldShowKeyboard)
            {
                var editText = View != null? View.FindViewById<EditText>(Resource.Id.NewMessageEditText): null;
                if (editText != null)
                {
                    KeyboardUtils.ShowKeybard(editText);
                }
                else
                {
                    _logger.Debug("Can't show keyboard: view is null!");
                }
            }
        }

        private void OnQuestionPosted(object sender, EventQuestionListViewModel.QuestionPostedEventArgs args)
        {
            HideKeyboard();
        }

        private void HideKeyboard()
        {
            var editText = View != null ? View.FindViewById<EditText>(Resource.Id.NewMessageEditText) : null;
            if (editText != null)
            {
                KeyboardUtils.HideKeyboard(editText);
                // Moving focus to a separate view takes it away from the text box.
                View.FindViewById(Resource.Id.FirstFocusView).RequestFocus();
            }
        }
    }
}
