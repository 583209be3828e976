/*
 * A disposable view contract: Inflate a layout resource id into its own type T, and hold a
 * settable data context.
 */
using System;

using Android.Views;

namespace Events.Android.Controls
{
    internal interface IInflatable<T> : IDisposable where T : View, Controls.IInflatable<T>
    {
        T Inflate(int resourceId);

        Object DataContext { get; set; }
    }
}
