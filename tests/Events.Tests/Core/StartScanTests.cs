/*
 * Drives the PIN screen's view model as the app would. Each check returns to the conference menu,
 * builds the view model through the IoC container, types a PIN, runs the open command and pumps
 * the Android looper until an error message appears. A test's own HTTP listener records what the
 * app sends once a PIN passes its check digit.
 */
using System.Collections.Concurrent;
using System.IO;
using Cirrious.CrossCore;
using Events.ViewModels;
using Xunit;

namespace Events.Tests.Core
{
    /// <summary>The PIN screen's view model, built with the services that the app's Setup registers.</summary>
    [Collection("Android host")]
    public class StartScanTests
    {
        /// <summary>
        /// The result of Until is ignored, so if no error message comes within about ten seconds,
        /// the failure shows in the caller's assertions.
        /// </summary>
        private static StartScanViewModel OpenByPin(string pin)
        {
            Phone.ToMenu();
            var viewModel = Mvx.IocConstruct<StartScanViewModel>();
            viewModel.PinCode = pin;
            viewModel.OpenByPinCommand.Execute(null);
            Phone.Until(() => viewModel.PinCodeErrorMessage != null);
            return viewModel;
        }

        [Fact]
        public void APinWithAWrongCheckDigitIsRejectedWithoutAsking()
        {
            // The first five digits give check digit 1, as traced below, so the final 2 fails
            // locally and the stage stays Idle.
            var viewModel = OpenByPin("123452");

            Assert.Equal(Strings.Error_Preview_PinCode_Invalid, viewModel.PinCodeErrorMessage);
            Assert.Equal(StartScanViewModel.OpenConferenceStage.Idle, viewModel.OpeningStage);
        }

        [Fact]
        public void APinWithASignOrSpacesIsRefusedAsItIsTyped()
        {
            Phone.ToMenu();
            var viewModel = Mvx.IocConstruct<StartScanViewModel>();
            // The setter refuses both values: PinCode stays null and does not even keep the first.
            viewModel.PinCode = "-12345";
            viewModel.PinCode = " 12345";

            Assert.Null(viewModel.PinCode);
        }

        [Fact]
        public void AValidPinIsSentAndAnUnknownOneReportsNoConference()
        {
            // 1, 1^2=3, 3^3=0, 0^4=4, 4^5=1: the check digit is 1. No server answers here.
            var viewModel = OpenByPin("123451");

            Assert.Equal(StartScanViewModel.OpenConferenceStage.Idle, viewModel.OpeningStage);
            Assert.Equal(Strings.Error_Preview_ConferenceNotFound, viewModel.PinCodeErrorMessage);

            // The server names the PIN's conference, whose address is then asked for; it has none here.
            var requests = new ConcurrentQueue<string>();
            using (new Listener(c =>
            {
                var body = new StreamReader(c.Request.InputStream).ReadToEnd();
                // Each request is recorded as method, Host header plus path, and body; answers run
                // on the thread pool, hence the concurrent queue.
                requests.Enqueue(c.Request.HttpMethod + " " + c.Request.Headers["Host"] + c.Request.Url.AbsolutePath + " " + body);
                // Only the preview endpoint answers; any other path gets 404 with an empty body.
                c.Response.StatusCode = c.Request.Url.AbsolutePath == "/api/preview" ? 200 : 404;
                using (var writer = new StreamWriter(c.Response.OutputStream))
                    writer.Write(c.Response.StatusCode == 200 ? "{\"ConferenceId\":1002,\"Server\":0}" : "");
            }))
                viewModel = OpenByPin("000000");
            Assert.Equal(Strings.Error_Preview_ConferenceNotFound, viewModel.PinCodeErrorMessage);
            // All zeros has check digit 0, so the PIN is sent; the preview names conference 1002,
            // whose lookup fails and reports not found.
            Assert.Equal(new[] { "POST conferences.example/api/preview {\"pin\":\"000000\"}", "GET conferences.example/bravodor/1002 " }, requests);
        }
    }
}
