namespace Events.ViewModels
{
    public partial class MultiEventListViewModel
    {
        /// <summary>
        /// Opening an event by its QR code or PIN happens on the scan screen.
        /// </summary>
        private void ScanQRCode()
        {
            ShowViewModel<StartScanViewModel>();
        }
    }
}
