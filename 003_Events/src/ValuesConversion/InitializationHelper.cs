/*
 * Registers every value converter marked with ValueConverterAttribute, found in this assembly and
 * in the given platform assembly. Each type is built through the IoC container so its constructor
 * dependencies are injected, and that one instance is registered under every name its attributes
 * give.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Platform;

namespace Events.ValuesConversion
{
    public static class InitializationHelper
    {
        #region Public members

        public static void FillValueConverters(
            IMvxValueConverterRegistry registry,
            Assembly platformAssembly)
        {
            IEnumerable<Type> types =
                typeof(InitializationHelper).GetTypeInfo().Assembly.GetTypes()
                    .Union(platformAssembly.GetTypes())
                    .Where(t => typeof(IMvxValueConverter).IsAssignableFrom(t))
                    .Where(t => t.GetCustomAttributes(typeof(ValueConverterAttribute), false).Any());

            foreach (var type in types)
            {
                var instance = Mvx.IocConstruct(type) as IMvxValueConverter;
                var names = from attr in type.GetCustomAttributes(typeof(ValueConverterAttribute), false).Cast<ValueConverterAttribute>() 
                            select attr.Name;

                foreach (var name in names)
                {
                    // This assembly's types come before the platform assembly's, so a later type
                    // with the same name replaces an earlier one.
                    registry.AddOrOverwrite(name, instance);
                }
            }
        }

        #endregion
    }
}
