/*
 * Describes a conference logo: its type, icon, background and menu logo addresses, its title, its
 * text colour and a link target.
 */
using System;
using Cirrious.CrossCore.UI;

namespace Events.Components
{
    public interface IConferenceLogo
    {
        ConferenceLogoType LogoType { get; }

        string IconUrl { get; }

        string Title { get; }

        Uri TargetLink { get; }

        string BackgroundUrl { get; }

        string MenuUpperLogoUrl { get; }

        MvxColor TextColor { get; }
    }
}
