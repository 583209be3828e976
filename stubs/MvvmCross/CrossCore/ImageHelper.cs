// Stand-in for MvvmCross 3's Cirrious.CrossCore.Core.IMvxImageHelper<T>: a view's image by URL (the DownloadCache plugin's platform part implements it).
using System;

namespace Cirrious.CrossCore.Core
{
    public interface IMvxImageHelper<T> : IDisposable where T : class
    {
        string DefaultImagePath { get; set; }
        string ImageUrl { get; set; }
        event EventHandler<MvxValueEventArgs<T>> ImageChanged;
    }
}
