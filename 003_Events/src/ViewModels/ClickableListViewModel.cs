using System;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using Events.DataBindings;
using Events.ViewModels.Common;

namespace Events.ViewModels
{
    /// <summary>
    /// List view model for showable items that turns a click into the ItemClicked event, then tells
    /// the clicked item to show itself. The event can also be subscribed through the
    /// IItemClickEventSource interface.
    /// </summary>
    public abstract class ClickableListViewModel<T> :  BaseListViewModel<T>, IItemClickEventSource<T> where T: IShowable
    {
        public ClickableListViewModel(LoadData data)
            : base(data)
        {
        }

        public ClickableListViewModel(LoadData data, Func<IObservableCollection<T>> sourceFavtory)
            : base(data, sourceFavtory)
        {
        }

        protected ClickableListViewModel()
        {
        }

        public event EventHandler<ItemClickEventSourceEventArgs<T>> ItemClicked;

        public ICommand ItemClick
        {
            // A new command is created on each get; every one routes to OnItemClick.
            get { return new MvxCommand<T>(OnItemClick); }
        }

        private void OnItemClick(T itemViewModel)
        {
            // The handler is copied first so that an unsubscribe between the check and the call
            // cannot cause a null invoke.
            var handler = ItemClicked;
            if (handler != null)
            {
                handler(this, new ItemClickEventSourceEventArgs<T>(itemViewModel));
            }

            // Navigation runs after subscribers are notified, whether or not any exist.
            itemViewModel.ShowSelfCommand.Execute(null);
        }

        /// <summary>
        /// The interface event forwards to the public event, so both share one list of subscribers.
        /// </summary>
        event EventHandler<ItemClickEventSourceEventArgs<T>> IItemClickEventSource<T>.ItemClicked
        {
            add { ItemClicked += value; }
            remove { ItemClicked -= value; }
        }
    }
}
