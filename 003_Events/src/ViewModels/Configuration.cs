namespace Events.ViewModels
{
    /// <summary>
    /// Brand constants put into the default QR code address (Strings.QrCodeDefault).
    /// </summary>
    public static class Configuration
    {
        public const string BaseConferenceScanPageURLPath = "scan";

        public const string BrandName = "bravodor";
    }
}
