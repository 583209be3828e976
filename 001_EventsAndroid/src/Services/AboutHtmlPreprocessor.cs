/*
 * Post-processes an HTML page before display by running a fixed table of regex replacements over
 * it; the one entry swaps an HTML comment marker for a centred logo image paragraph. The table is
 * static, so every instance shares it. The Implementation attribute registers the class with one
 * instance per lifetime scope. A null input is logged and returned unchanged as null.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Events.IOC;
using Events.Services;



namespace Events.Android.Services
{
    [Implementation(Scope = Scope.InstancePerLifetimeScope)]
    internal sealed class AboutHtmlPreprocessor : IAboutHtmlPreprocessor 
    {
        private const string LTAG = "AboutHtmlPreprocessor";

        /// <summary>
        /// Each entry is applied, in dictionary enumeration order, to the output of the previous
        /// one, so a later pattern sees earlier substitutions.
        /// </summary>
        private static readonly IDictionary<Regex, string> _replacementsByRegexMap = new Dictionary<Regex, string>
        {
            { new Regex(@"<!--bravodor_logo-->"), @"<p>&nbsp;<img class='bravodor_logo' style='margin:0 auto; display: block' src='page_about/about_logo.png' width='214px' height='58px' />&nbsp;</p>" }
        };

        public AboutHtmlPreprocessor() 
        {
        }

        /// <summary>
        /// Called after the Event’s About page is loaded to do some remaining Android-specific changes
        /// </summary>
        /// <param name="html"> HTML document loaded from server </param>
        /// <returns> Original HTML document but with some changes </returns>
        string IAboutHtmlPreprocessor.Process(string html) 
        {
            // Only hash codes of the input and result are logged, so the two entries can be
            // compared to see whether anything changed.
            Log.Info(LTAG, "Process html: hash={0}", html != null ? html.GetHashCode().ToString() : "<null>");
            var processedHtmlString = html;
            if (html != null)
            {
                foreach (var regexAndReplacement in _replacementsByRegexMap)
                {
                    Log.Debug(LTAG, "Replacing {0} with {1}", regexAndReplacement.Key.ToString(), regexAndReplacement.Value);
                    // Regex.Replace substitutes every match; with no match the string comes back
                    // unchanged.
                    processedHtmlString = regexAndReplacement.Key.Replace(processedHtmlString, regexAndReplacement.Value);
                }
            }
            Log.Info(LTAG, "Preprocessing result: hash={0}", processedHtmlString != null ? processedHtmlString.GetHashCode().ToString() : "<null>");
            return processedHtmlString;
        }
    }
}
