/*
 * Creates the update behaviors that refresh each kind of conference data, one method per kind.
 * Every method rejects a null context with ArgumentNullException and then builds a new strategy
 * bound to that context. Strategies are never cached, even though the factory itself is registered
 * as a lazy singleton. The update manager, preferences and notification center given to the
 * constructor are shared by every strategy that takes them; the about and sponsors strategies take
 * only the context. The methods are explicit interface implementations, reachable only through
 * IUpdateStrategyFactory.
 */
using System;
using Cirrious.CrossCore;
using Events.IOC;

namespace Events.Services.Update.Behavior
{
    /// <summary>
    /// With lazy singleton scope, one instance is built on first resolve and hands the same
    /// injected services to all the strategies it creates.
    /// </summary>
    [Implementation(Lazy = true, Scope = Scope.Singleton)]
    internal class UpdateStrategyFactory : IUpdateStrategyFactory
    {
        private readonly IUpdateManager _updateManager;
        private readonly PlatformBridge.IPreferences _preferencesProvider;
        private readonly Utils.NotificationCenter _notificationsCenter;

        public UpdateStrategyFactory(IUpdateManager updateManager, PlatformBridge.IPreferences preferencesProvider,
            Utils.NotificationCenter notificationsCenter)
        {
            _updateManager = updateManager;
            _preferencesProvider = preferencesProvider;
            _notificationsCenter = notificationsCenter;
        }

        /// <summary>
        /// Only the persistent conference strategy also receives the preferences provider; each
        /// call returns a fresh instance.
        /// </summary>
        IUpdateBehavior IUpdateStrategyFactory.GetPersistantUpdate(ConferenceContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return new PersistantConferenceUpdateStrategy(_updateManager, context, _preferencesProvider,
                _notificationsCenter);
        }

        IUpdateBehavior IUpdateStrategyFactory.GetSettingsUpdate(ConferenceContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return new SettingsUpdateStrategy(_updateManager, context, _notificationsCenter);
        }

        IUpdateBehavior IUpdateStrategyFactory.GetNotificationsUpdate(ConferenceContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return new NotificationsUpdateStrategy(_updateManager, context, _notificationsCenter);
        }

        IUpdateBehavior IUpdateStrategyFactory.GetLocationsUpdate(ConferenceContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return new LocationsUpdateStrategy(_updateManager, context, _notificationsCenter);
        }

        IUpdateBehavior IUpdateStrategyFactory.GetIndoorMapUpdate(ConferenceContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return new IndoorMapUpdateStrategy(_updateManager, context, _notificationsCenter);
        }

        IUpdateBehavior IUpdateStrategyFactory.GetMeetingsUpdate(ConferenceContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return new MeetingsUpdateStrategy(_updateManager, context, _notificationsCenter);
        }

        IUpdateBehavior IUpdateStrategyFactory.GetAboutUpdate(ConferenceContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // Unlike most of the other strategies, this one gets no update manager or notification
            // center.
            return new AboutUpdateStrategy(context);
        }

        IUpdateBehavior IUpdateStrategyFactory.GetConferenceInfoUpdate(ConferenceContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return new ConferenceInfoStrategy(_updateManager, context, _notificationsCenter);
        }

        IUpdateBehavior IUpdateStrategyFactory.GetAttendeesUpdate(ConferenceContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return new AttendeesUpdateStrategy(_updateManager, context, _notificationsCenter);
        }

        /// <summary>
        /// CheckGetUpdate checks for null before the lambda runs, so the constructor never sees a
        /// null context.
        /// </summary>
        IUpdateBehavior IUpdateStrategyFactory.GetSponsorsUpdate(ConferenceContext context)
        {
            return CheckGetUpdate(context, c => new SponsorsUpdateStrategy(c));
        }

        IUpdateBehavior IUpdateStrategyFactory.GetTimeZoneUpdate(ConferenceContext context)
        {
            // The lambda captures this factory's fields, so the time zone strategy gets the same
            // manager and notification center as the others.
            return CheckGetUpdate(context, c => new TimeZoneUpdateStrategy(_updateManager, c, _notificationsCenter));
        }

        /// <summary>
        /// Shared guard for the newer getters: it validates the context, then calls the supplied
        /// constructor delegate with it and returns the result unchanged. Any exception from the
        /// delegate propagates.
        /// </summary>
        private IUpdateBehavior CheckGetUpdate(ConferenceContext context, Func<ConferenceContext, IUpdateBehavior> factory)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            return factory(context);
        }
    }
}
