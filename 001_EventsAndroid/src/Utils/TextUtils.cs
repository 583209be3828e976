/*
 * Estimates how many lines of text fit in a box: lays it out at the box width and, when too tall,
 * cuts it proportionally and retries.
 */
using System.Drawing;

namespace Events.Android.Utils
{
    static class TextUtils
    {
        public static int GetTextLineCount(string source,global::Android.Text.TextPaint paint,Size viewSize)
        {
            if (source != null && source.Length > 1)
            {
                int textLength = source.Length;
                using (var staticLayout = new global::Android.Text.StaticLayout(source, paint, viewSize.Width,
                           global::Android.Text.Layout.Alignment.AlignNormal, 1.0f, 0f, false))
                {
                    int height = staticLayout.Height;

                    if (height > viewSize.Height)
                    {
                        // Example: 200 characters laid out 300 px tall in a 100 px box are cut to
                        // 66 characters for the next pass.
                        int newLength = (int)(ToSingle(textLength) * (ToSingle(viewSize.Height) / ToSingle(height)));

                        // These two guards make every pass shorter yet non-empty, and text of one
                        // character or less ends the recursion with 1.
                        if (newLength == textLength) { newLength--; }
                        if (newLength == 0) { newLength++; }
                        string subStr = source.Substring(0, newLength);

                        //recursive subsctracts lines
                        return GetTextLineCount(subStr, paint, viewSize);
                    }
                    else
                    {
                        return staticLayout.LineCount;
                    }
                }
            }
            return 1;
        }

        static float ToSingle(int value)
        {
            return value;
        }
    }
}
