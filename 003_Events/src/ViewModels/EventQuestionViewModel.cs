/*
 * Wraps one question entity for display, reading its text, like count, asker and timestamp
 * straight from the held entity. UpdateModel swaps in a new entity and raises change for every
 * property so bindings re-read them all. Deleting goes through a confirmation dialog. Confirming
 * first tells QuestionDeleted listeners on the main thread, then asks the questions accessor to
 * delete. A failed delete is logged and shown to the user as an alert.
 */
namespace Events.ViewModels {
	using System;
	using System.Windows.Input;

	using Cirrious.CrossCore;
	using Cirrious.MvvmCross.ViewModels;

	using Events.DAL.Accessors.Interface;
	using Events.Logging;
	using Events.Services.Login;
	using Events.PlatformBridge;
	using Events.DAL.Accessors;
	using Events.Domain.Entities;

	public sealed class EventQuestionViewModel : BaseConferenceViewModel {
		EventQuestion _question;
		readonly ILogger _logger;

		public EventQuestionViewModel(EventQuestion question, ILogger logger) {
			_question = question;
			_logger = logger;
		}

		public event EventHandler QuestionDeleted;

		/// <summary>
		/// Shows the server's newer copy of the same question.
		/// </summary>
		internal void UpdateModel(EventQuestion question) {
			_question = question;
			RaiseAllPropertiesChanged();
		}

		internal EventQuestion Model {
			get { return _question; }
		}

		public string QuestionText {
			get { return _question.Question; }
		}

		public int LikeCount {
			get { return _question.LikeCount; }
		}

		public string QuestionAsker {
			get { return _question.UserName; }
		}

		public bool Liked {
			get { return false; }
		}

		public bool CanDelete {
			get {
				var id = Mvx.Resolve<ILoginService>().DeviceId;
				// True only when the login service reports a non-null device id equal to the
				// question's UserId; a missing device id means the question cannot be deleted.
				return id != null && id.Equals(_question.UserId);
			}
		}

		public DateTime UpdatedAt {
			get { return _question.Timestamp; }
		}

		public ICommand LikeCommand {
			// Each read builds a new command instance.
			get { return new MvxCommand(LikeThis); }
		}

		public ICommand DeleteCommand {
			get { return new MvxCommand(OnDeleteClick); }
		}

		void OnDeleteClick() {
			var message = new Confirmation {
				Title = Strings.Confirm_deleteEventQuestionTitle,
				Message = Strings.Confirm_deleteEventQuestionMessage,
				PositiveButtonText = Strings.Confirm_deleteEventQuestionPositiveButton,
				NegativeButtonText = Strings.Confirm_deleteEventQuestionNegativeButton,
				SuccessCallback = DeleteSelf,
			};
			Mvx.Resolve<IConfirmationService>().ShowConfirmationDialog(message);
		}

		async void DeleteSelf() {
			// The handler is copied to a local so that a listener unsubscribing between the null
			// check and the call cannot cause a null invocation.
			var questionDeleted = QuestionDeleted;
			if (questionDeleted != null) {
				// Listeners hear of the deletion before the server call starts, so they act
				// whether or not that call later succeeds.
				InvokeOnMainThread(() => questionDeleted(this, EventArgs.Empty));
			}
			try {
				await Mvx.Resolve<IEventQuestionsAccessor>().DeleteQuestionAsync(_question);
			}
			catch (Exception ex) {
				_logger.Warning("Failed to delete question: {0}", ex.Message);
				Mvx.Resolve<IAlertService>().Show(Strings.Error, Strings.Error_failedPost);
			}
		}

		void LikeThis() {
			_logger.Debug("LikeThis stub");
		}
	}
}
