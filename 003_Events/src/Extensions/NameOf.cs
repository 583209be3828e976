#region Using Directives

using System;
using System.Linq.Expressions;

#endregion

namespace Events.Extensions
{
  /// <summary>
  ///   Extension allowing to use strong typed names for properties, written with examples of similar functionality in C# 6.0
  /// </summary>
  public static class NameOf
  {
    /// <summary>
    /// Every overload hands the member expression to the same property-name lookup, so a lambda
    /// such as () =&gt; Title yields "Title".
    /// </summary>
    public static string Property<T>(this Expression<Func<T>> exp)
    {
      return PropertyExtensions.GetPropertyName(exp);
    }

    public static string Property<TObject, TResult>(this Expression<Func<TObject, TResult>> exp)
    {
      return PropertyExtensions.GetPropertyName(exp);
    }

    public static string Property<TObject>(this Expression<Func<TObject, object>> exp)
    {
      return PropertyExtensions.GetPropertyName(exp);
    }
  }
}
