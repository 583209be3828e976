/*
 * Adapter that chooses each row's template with a selector delegate given the item, instead of one
 * template for the whole list. GetBindableView replaces the incoming templateId with the
 * selector's answer, and subclasses can override TemplateForItem instead of supplying a delegate.
 */
using Android.Content;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.Views;
using System;

namespace Events.Android.Controls.Adapters
{
    internal class MvxListConditionalAdapter<TItem> : MvxAdapterWithChangedEvent
    {
        public MvxListConditionalAdapter(Context context)
            : base(context)
        {
        }
        public MvxListConditionalAdapter(Context context, ItemTemplateSelector templateSelector)
            : base(context)
        {
            TemplateSelector = templateSelector;
        }

        public ItemTemplateSelector TemplateSelector { get; set; }

        public delegate int ItemTemplateSelector(TItem item);

        protected virtual int TemplateForItem(object item)
        {
            // A selector must be set, through the constructor or the property, before rows are
            // bound, and every item must be a TItem for the cast.
            if (TemplateSelector == null)
                throw new InvalidOperationException("TemplateSelector is null. Can't get template for item.");

            return TemplateSelector((TItem)item);
        }

        protected override View GetBindableView(View convertView, object dataContext, int templateId)
        {
            return base.GetBindableView(convertView, dataContext, TemplateForItem(dataContext));
        }
    }
}
