/*
 * Each CreateModal call builds a new MvxBundle carrying the entry NavigationType = Modal, so a
 * navigation request can be tagged as modal.
 */
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;

namespace Events.Navigation
{
    public static class PresentationFactory
    {
        public const string NavigationTypeKey = "NavigationType";
        public const string NavigationTypeModal = "Modal";


        public static MvxBundle CreateModal()
        {
            MvxBundle result = new MvxBundle();
            result.Data.Add(new KeyValuePair<string, string>(NavigationTypeKey, NavigationTypeModal));

            return result;
        }

    }
}
