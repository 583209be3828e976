/*
 * Empty internal type deriving from Java.Lang.Object; it declares no members, so all its behavior
 * comes from that base class.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Events.Android.Views;

namespace Events.Android.Controls
{
    internal sealed class Dummy :Java.Lang.Object
    {
    }
}
