/*
 * Groups string constants for manifest metadata entries and permission names under nested static
 * classes, so one shared value can be reused; MetaData pairs each key with its resource reference
 * or literal value.
 */
using Android.App;

static class MetaData
{
    public static class GMS
    {
        public const string Key = "com.google.android.gms.version";
        public const string Resource = "@integer/google_play_services_version";
    }

    public static class GoogleMaps
    {
        public const string Key = "com.google.android.maps.v2.API_KEY";
        public const string Value = "YOUR_GOOGLE_MAPS_API_KEY";
    }
}

static class Permissions
{
    public const string C2DM = "@PACKAGE_NAME@.permission.C2D_MESSAGE";
    public const string C2DM_Receive = "com.google.android.c2dm.permission.RECEIVE";
    public const string ReadGoogleServices = "com.google.android.providers.gsf.permission.READ_GSERVICES";
    public const string MapsReceive = "android.permission.MAPS_RECEIVE";
}
