/*
 * Base class for platform preference stores. Subclasses look up, write and clear entries. This
 * class adds an indexer, a lookup with a default value, and wrapping of key/value pairs in a
 * private Preference subtype. It keeps an EVContext, which subclasses read through CurrentContext
 * and which SwitchContext can replace from inside the assembly.
 */
#region Using Directives

using Events.IOC;

#endregion

namespace Events.PlatformBridge
{
  public abstract class AbstractPreferences : IPreferences
  {
    public const string KeyApplicationId = "events.global.appId";
    public const string KeyAuthId = "events.global.authId";
    public const string KeyAuthType = "events.global.authType";
    public const string KeyUserName = "events.questions.userName";
    public const string KeyCurrentVersion = "events.global.versionCode";
    public const string KeyChatUserId = "events.global.chatUserId";
    public const string KeyNotFirstAppStart = "events.global.notFirstStart";

    #region Abstract Members

    public abstract Preference GetPreference(string key);

    #endregion

    protected AbstractPreferences(EVContext context)
    {
      CurrentContext = context;
    }

    /// <summary>
    /// Later lookups and writes by subclasses see the new context through CurrentContext.
    /// </summary>
    internal void SwitchContext(EVContext context)
    {
      CurrentContext = context;
    }

    protected EVContext CurrentContext
    {
      get;
      private set;
    }

    #region IPreferences Members

    public Preference this[string index]
    {
      get
      {
        return GetPreference(index);
      }
    }

    public void PutPreference(string key, object value)
    {
      PutPreference(new PreferenceImpl(key, value));
    }

    /// <summary>
    /// Returns the stored preference when it has a value. Otherwise it returns a new preference
    /// that holds the default value, and that preference is not saved.
    /// </summary>
    public Preference GetPreference(string key, object defaultValue)
    {
      var res = GetPreference(key);
      if (res.HasValue)
      {
        return res;
      }
      else
      {
        return new PreferenceImpl(key, defaultValue);
      }
    }
    #endregion

    /// <summary>
    /// Lets subclasses build Preference instances, because the concrete PreferenceImpl type is
    /// private.
    /// </summary>
    protected Preference CreatePreference(string key, object value)
    {
      return new PreferenceImpl(key, value);
    }

    #region Nested Types

    private sealed class PreferenceImpl : Preference
    {
      public PreferenceImpl(string key, object val) : base(key, val)
      {
      }
    }

    protected abstract void PutPreference(Preference pref);

    public abstract void ClearPreferencesBySuffix(string suffix);
    public abstract void DeleteAllPreferences();

    #endregion


  }
}
