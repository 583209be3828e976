// Stand-in for MvvmCross 3's portable view plumbing: the view dispatcher and views container contracts, the navigation serializer, and the string-dictionary text format.
using System;
using System.Collections.Generic;
using System.Text;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Exceptions;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Views
{
    public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);
        bool ChangePresentation(MvxPresentationHint hint);
    }

    public interface IMvxViewsContainer
    {
        void Add(Type viewModelType, Type viewType);
        Type GetViewType(Type viewModelType);
    }
}

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxNavigationSerializer
    {
        IMvxTextSerializer Serializer { get; }
    }
}

namespace Cirrious.MvvmCross.ViewModels.Serializer
{
    // Holds no public types here: present so that the namespace the Android code imports exists.
    internal static class NamespaceMarker
    {
    }
}

namespace Cirrious.MvvmCross.Platform
{
    public class MvxNavigationSerializer : IMvxNavigationSerializer
    {
        public MvxNavigationSerializer(IMvxTextSerializer serializer)
        {
            Serializer = serializer;
        }

        public IMvxTextSerializer Serializer { get; private set; }
    }
}

namespace Cirrious.MvvmCross.Parse.StringDictionary
{
    // Format: key=value pairs joined by ';', each key and value in single quotes with \ escaping quotes and backslashes; null values are written as "null".
    public class MvxStringDictionaryWriter
    {
        public string Write(IDictionary<string, string> dictionary)
        {
            if (dictionary == null)
                return string.Empty;
            var builder = new StringBuilder();
            foreach (var pair in dictionary)
            {
                if (builder.Length > 0)
                    builder.Append(';');
                AppendQuoted(builder, pair.Key);
                builder.Append('=');
                if (pair.Value == null)
                    builder.Append("null");
                else
                    AppendQuoted(builder, pair.Value);
            }
            return builder.ToString();
        }

        private static void AppendQuoted(StringBuilder builder, string text)
        {
            builder.Append('\'');
            foreach (var c in text)
            {
                if (c == '\'' || c == '\\')
                    builder.Append('\\');
                builder.Append(c);
            }
            builder.Append('\'');
        }
    }

    public class MvxStringDictionaryParser
    {
        public IDictionary<string, string> Parse(string textToParse)
        {
            var result = new Dictionary<string, string>();
            var position = 0;
            var text = textToParse ?? string.Empty;
            SkipWhitespace(text, ref position);
            while (position < text.Length)
            {
                var key = ReadValue(text, ref position);
                SkipWhitespace(text, ref position);
                Expect(text, ref position, '=');
                SkipWhitespace(text, ref position);
                result[key] = ReadValue(text, ref position);
                SkipWhitespace(text, ref position);
                if (position < text.Length)
                {
                    Expect(text, ref position, ';');
                    SkipWhitespace(text, ref position);
                }
            }
            return result;
        }

        private static string ReadValue(string text, ref int position)
        {
            if (string.CompareOrdinal(text, position, "null", 0, 4) == 0)
            {
                position += 4;
                return null;
            }
            Expect(text, ref position, '\'');
            var builder = new StringBuilder();
            while (position < text.Length && text[position] != '\'')
            {
                if (text[position] == '\\')
                    position++;
                if (position < text.Length)
                    builder.Append(text[position++]);
            }
            Expect(text, ref position, '\'');
            return builder.ToString();
        }

        private static void Expect(string text, ref int position, char expected)
        {
            if (position >= text.Length || text[position] != expected)
                throw new MvxException("Expected '{0}' at position {1} of {2}", expected, position, text);
            position++;
        }

        private static void SkipWhitespace(string text, ref int position)
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
                position++;
        }
    }
}
