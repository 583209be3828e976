/*
 * Exposes a conference's settings: component settings per feature, advanced settings, UI and
 * service components, and branding such as the title, logo, colours, menu logo and its target.
 * GetComponent looks up one UI component by its type. Every member only reads; nothing here writes
 * settings.
 */
using System;
using System.Collections.Generic;
using Events.Components;
using Cirrious.CrossCore.UI;

namespace Events.Conference
{
    public interface IConferenceSettings
    {
        IReadOnlyCollection<ComponentSetting> SettignsForFeature(string feature);

        IReadOnlyCollection<AdvancedSetting> AdvancedSettings { get; }

        IUIComponent GetComponent(Type componentType);

        string Title { get; }

        string MenuLogoUrl { get; }

        bool BravodorLogoEnabled { get; }

        string ConferenceColor { get; }

        MvxColor MenuTextColor { get; }

        IReadOnlyCollection<IUIComponent> UIComponents { get; }

        IReadOnlyCollection<IServiceComponent> Services { get; }

        IConferenceLogo Logo { get; }

        int LocalTimeOffset { get; }

        Uri MenuLogoTarget { get; }

        bool HideImagesOnSchedule { get; }

        [System.Obsolete("Was some kind of hack on a single customer conference")]
        bool InvertedTracks { get; }
    }
}
