// Stand-in for MvvmCross 3's IMvxBundle/MvxBundle: navigation parameters as string pairs, written from an object's public properties and read back into typed objects or method arguments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore.Platform;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
        void Write(object toStore);
        T Read<T>() where T : new();
        object Read(Type type);
        IEnumerable<object> CreateArgumentList(IEnumerable<ParameterInfo> requiredParameters, string debugText);
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle()
            : this(null)
        {
        }

        public MvxBundle(IDictionary<string, string> data)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; private set; }

        public void Write(object toStore)
        {
            foreach (var pair in ToSimplePropertyDictionary(toStore))
                Data[pair.Key] = pair.Value;
        }

        public T Read<T>() where T : new()
        {
            return (T)Read(typeof(T));
        }

        // A new object whose writable public properties take the values stored under their names.
        public object Read(Type type)
        {
            var result = Activator.CreateInstance(type);
            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanWrite))
            {
                string text;
                if (Data.TryGetValue(property.Name, out text))
                    property.SetValue(result, ReadValue(text, property.PropertyType, property.Name));
            }
            return result;
        }

        public IEnumerable<object> CreateArgumentList(IEnumerable<ParameterInfo> requiredParameters, string debugText)
        {
            var arguments = new List<object>();
            foreach (var parameter in requiredParameters)
            {
                string text;
                if (!Data.TryGetValue(parameter.Name, out text))
                {
                    if (parameter.IsOptional)
                    {
                        arguments.Add(Type.Missing);
                        continue;
                    }
                    MvxTrace.Trace("Missing parameter for call to {0} - missing parameter {1} - assuming null", debugText, parameter.Name);
                }
                arguments.Add(ReadValue(text, parameter.ParameterType, parameter.Name));
            }
            return arguments;
        }

        // Public readable properties of the object as invariant strings; a string dictionary is copied as it is.
        public static IDictionary<string, string> ToSimplePropertyDictionary(object input)
        {
            var result = new Dictionary<string, string>();
            if (input == null)
                return result;
            var dictionary = input as IDictionary<string, string>;
            if (dictionary != null)
            {
                foreach (var pair in dictionary)
                    result[pair.Key] = pair.Value;
                return result;
            }
            foreach (var property in input.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var value = property.GetValue(input);
                result[property.Name] = value == null ? null
                    : value is DateTime ? ((DateTime)value).ToString("o", CultureInfo.InvariantCulture)
                    : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return result;
        }

        public static bool IsSimpleType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(Guid) || type == typeof(DateTime);
        }

        // Parses stored text into the target type; text that is missing or fails to parse gives null or the type's default.
        public static object ReadValue(string text, Type targetType, string name)
        {
            // Here the stub parses the text itself, and only the simple types listed below; the
            // real MvvmCross bundle hands each value to its shared string-to-type parser, to which
            // further parsers can be added.
            var underlying = Nullable.GetUnderlyingType(targetType);
            var fallback = targetType.IsValueType && underlying == null ? Activator.CreateInstance(targetType) : null;
            var type = underlying ?? targetType;
            if (text == null || (underlying != null && text.Length == 0))
                return fallback;
            try
            {
                if (type == typeof(string))
                    return text;
                if (type.IsEnum)
                    return Enum.Parse(type, text, true);
                if (type == typeof(Guid))
                    return Guid.Parse(text);
                if (type == typeof(DateTime))
                    return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                if (IsSimpleType(type))
                    return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch (Exception exception)
            {
                MvxTrace.Error("Failed to parse {0} parameter {1} from string {2}: {3}", type.Name, name, text, exception.Message);
                return fallback;
            }
            MvxTrace.Error("Parameter {0} has unsupported type {1}", name, targetType.Name);
            return fallback;
        }
    }
}
