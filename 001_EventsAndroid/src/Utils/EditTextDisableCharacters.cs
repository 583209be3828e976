/*
 * A text watcher that deletes every listed character from an editable after each change; the
 * factory builds one that strips newlines, keeping input on one line.
 */
using System;
using Android.Text;
using Java.Lang;

using System.Linq;

namespace Events.Android.Utils
{
    public sealed class EditTextDisableCharacters : Java.Lang.Object, ITextWatcher, INoCopySpan
    {
        private readonly char[] _disabledChars;

        private EditTextDisableCharacters(params char[] disabledChars)
        {
            _disabledChars = disabledChars;
        }

        public static ITextWatcher CreateNewLineDisabledListener()
        {
            return new EditTextDisableCharacters ('\n');
        }

        void ITextWatcher.AfterTextChanged(IEditable s)
        {
            // Walks from the end so removals don't shift unvisited characters; Min keeps the index
            // within text that Replace has shortened. For "a", newline, "b": b is kept, the
            // newline is removed, then a is checked.
            for (int i = s.Length(); i > 0; i = System.Math.Min (i - 1, s.Length()))
            {
                var currentValue = s.SubSequenceFormatted (i - 1, i).ToString ()[0];
                if (_disabledChars.Any (c => c == currentValue))
                {
                    s.Replace (i - 1, i, string.Empty);
                }
            }
        }

        void ITextWatcher.BeforeTextChanged (ICharSequence s, int start, int count, int after)
        {
        }

        void ITextWatcher.OnTextChanged (ICharSequence s, int start, int before, int count)
        {
        }
    }
}
