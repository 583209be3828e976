/*
 * Hands out typed tables from one static MobileServiceClient that all instances share; the
 * constructor runs the platform initialization before any table is used.
 */
using Android.Util;
using Microsoft.WindowsAzure.MobileServices;

namespace Events.Android.Azure {
    public class AzureServices {
        public AzureServices() {
            CurrentPlatform.Init();
        }

        public IMobileServiceTable<T> GetTable<T>() {
            // Any failure is logged and turned into a null table, so callers must check the
            // result.
            try {
                return MobileService.GetTable<T>();
            } catch (System.Exception ex) {
                Log.Error("AzureServices", "e : {0}", ex);
                return null;
            }
        }

        static MobileServiceClient MobileService = new MobileServiceClient(
                "https://events-backend.example/",
                "YOUR_APPLICATION_KEY"
            );
        
    }
}
