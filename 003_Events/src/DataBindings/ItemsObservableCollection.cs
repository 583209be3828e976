/*
 * Gathers the PropertyChanged events of every item in the collection into one event,
 * ItemChangedEventHandler. The collection handles its own CollectionChanged to keep item
 * subscriptions in step with its contents: added items are attached, removed items are detached,
 * and a Reset detaches everything tracked and re-attaches whatever the collection holds at that
 * moment.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;


namespace Events.DataBindings
{
    public class ItemsObservableCollection<T> : SimpleObservableCollection<T>
        where T : INotifyPropertyChanged
    {
        /// <summary>
        /// A Reset, as raised by Clear, arrives with no OldItems, so this list is the only way to
        /// find the items that still carry a subscription.
        /// </summary>
        private readonly List<INotifyPropertyChanged> _subscribedItems = new List<INotifyPropertyChanged>();
        public ItemsObservableCollection ()
        {
            // The collection starts empty, so every item that enters later passes through this
            // handler.
            CollectionChanged += FullObservableCollectionCollectionChanged;
        }

        private void FullObservableCollectionCollectionChanged (object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    ((INotifyPropertyChanged)item).PropertyChanged += ItemPropertyChanged;
                    _subscribedItems.Add((INotifyPropertyChanged)item);
                }
            }

            // Replace and Move events carry both NewItems and OldItems; the attach above and the
            // detach here together leave each item with one subscription.
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    ((INotifyPropertyChanged)item).PropertyChanged -= ItemPropertyChanged;
                    _subscribedItems.Remove((INotifyPropertyChanged)item);
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Every tracked item is detached before the re-attach below, so no item ends up
                // with two subscriptions after a Reset.
                foreach (var item in _subscribedItems)
                {
                    item.PropertyChanged -= ItemPropertyChanged;
                }
                _subscribedItems.Clear();
                foreach (var item in (System.Collections.IEnumerable)this)
                {
                    ((INotifyPropertyChanged)item).PropertyChanged += ItemPropertyChanged;
                    _subscribedItems.Add((INotifyPropertyChanged)item);
                }
            }
        }

        /// <summary>
        /// Raised with the changed item as sender. An item that was added twice is attached twice,
        /// so it reports each of its changes twice.
        /// </summary>
        public event PropertyChangedEventHandler ItemChangedEventHandler;

        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = ItemChangedEventHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }     
    }
}
