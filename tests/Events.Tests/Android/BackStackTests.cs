/*
 * Checks that a view-model request survives a round trip through text. Serialize turns it into a
 * string and DeserializeViewModelRequest rebuilds it. The view-model type, the requester's type
 * and extra info, and both value bundles are then compared.
 */
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using Events.Android;
using Events.ViewModels;
using Xunit;

namespace Events.Tests.Android
{
    /// <summary>
    /// The conference screen saves its back stack of requests as strings and restores it.
    /// </summary>
    public class BackStackTests
    {
        [Fact]
        public void RequestSurvivesSavingAsText()
        {
            // Each part of the request carries its own distinct value, so a field that is dropped
            // or swapped in the round trip fails its own assertion.
            var request = new MvxViewModelRequest(typeof(TimeTableItemViewModel),
                new MvxBundle(new Dictionary<string, string> { { "eventId", "7" } }),
                new MvxBundle(new Dictionary<string, string> { { "CLEAR_TOP", "True" } }),
                new MvxRequestedBy(MvxRequestedByType.Bookmark, "menu_item"));

            var restored = MvxViewModelRequestExtension.DeserializeViewModelRequest(request.Serialize());

            Assert.Equal(typeof(TimeTableItemViewModel), restored.ViewModelType);
            Assert.Equal(MvxRequestedByType.Bookmark, restored.RequestedBy.Type);
            Assert.Equal("menu_item", restored.RequestedBy.AdditionalInfo);
            Assert.Equal("7", restored.ParameterValues["eventId"]);
            Assert.Equal("True", restored.PresentationValues["CLEAR_TOP"]);
        }
    }
}
