/*
 * Turns an HTML string into processed HTML.
 */
using Cirrious.MvvmCross.Plugins.File;
using Events.DAL;
using Events.Domain;
using Events.IOC;
using Events.Services.Login;

namespace Events.Services
{
    public interface IAboutHtmlPreprocessor
    {
        string Process(string html);
    }
}
