/*
 * Base view model that fills an observable collection from a LoadData delegate while it is being
 * constructed. Loading runs synchronously, or on a background task with each item added on the
 * main thread when IsAsync is overridden. Collection Add and Remove events are forwarded to the
 * OnDataAdded and OnDataRemoved hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Events.DataBindings;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;

namespace Events.ViewModels
{
    public abstract class BaseListViewModel<T> : BaseConferenceViewModel
    {
        public delegate IEnumerable<T> LoadData();

        /// <summary>
        /// Defaults to a SimpleObservableCollection as the backing list.
        /// </summary>
        public BaseListViewModel(LoadData data) : this(data, () => new SimpleObservableCollection<T>())
        {
        }

        public BaseListViewModel(LoadData data, Func<IObservableCollection<T>> sourceFavtory)
        {
            _items = sourceFavtory();
            // Subscribing before loading means every initial item also reaches OnDataAdded.
            Items.CollectionChanged += Items_CollectionChanged;

            // IsAsync runs from the base constructor, so an override cannot rely on fields set in
            // a derived constructor.
            if (IsAsync())
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            IEnumerable<T> events = data();
                            foreach (T item in events)
                            {
                                // Each item is marshalled to the main thread separately, so the UI
                                // sees the list grow one item at a time.
                                InvokeOnMainThread(() => Items.Add(item));
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }).ContinueWith(_ => InvokeOnMainThread(() => RaisePropertyChanged(() => Items)));
            } else {
                // The synchronous path calls OnDataAdded before the derived constructor body has
                // run.
                foreach (T item in data())
                {
                    Items.Add (item);
                }
            }
        }

        /// <summary>
        /// Leaves _items null, so a derived class using this constructor must override Items.
        /// </summary>
        protected BaseListViewModel()
        {
        }

        public bool IsEmpty
        {
            get { return !Items.Any(); }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are forwarded; Replace, Move and Reset reach neither hook.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    OnDataAdded(e.NewItems.Cast<T>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    OnDataRemoved(e.OldItems.Cast<T>());
                    break;
                default:
                    break;
            }
        }

        private readonly IObservableCollection<T> _items;

        public virtual IObservableCollection<T> Items
        {
            get { return _items; }
        }

        protected virtual bool IsAsync()
        {
            return false;
        }

        protected virtual void OnDataAdded(IEnumerable<T> data)
        {
        }

        protected virtual void OnDataRemoved(IEnumerable<T> data)
        {
        }
    }
}
