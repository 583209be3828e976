using System.Threading;
using Events.Logging;
using Events.ViewModels;
using Xunit;

namespace Events.Tests.Core
{
    public class StartScanTests
    {
        private static StartScanViewModel OpenByPin(string pin)
        {
            TestApp.Start();
            // Only the logger is used until the PIN has been checked and sent.
            var viewModel = new StartScanViewModel(null, null, null, LoggerFactory.Create<StartScanTests>(), null, null, null);
            viewModel.PinCode = pin;
            viewModel.OpenByPinCommand.Execute(null);
            for (var i = 0; i < 500 && viewModel.PinCodeErrorMessage == null; i++)
                Thread.Sleep(20);
            return viewModel;
        }

        [Fact]
        public void APinWithAWrongCheckDigitIsRejectedWithoutAsking()
        {
            var viewModel = OpenByPin("123452");

            Assert.Equal(Strings.Error_Preview_PinCode_Invalid, viewModel.PinCodeErrorMessage);
            Assert.Equal(StartScanViewModel.OpenConferenceStage.Idle, viewModel.OpeningStage);
        }

        [Fact]
        public void AValidPinIsSentAndAnUnknownOneReportsNoConference()
        {
            // 1, 1^2=3, 3^3=0, 0^4=4, 4^5=1: the check digit is 1. No server answers here.
            var viewModel = OpenByPin("123451");

            Assert.Equal(Strings.Error_Preview_ConferenceNotFound, viewModel.PinCodeErrorMessage);
        }
    }
}
