/*
 * Fills the social-network settings by decrypting the app IDs and token from prebuild data, and
 * Decrypt turns blank inputs into empty strings.
 */
using Events.AppSettings;

namespace Events.Android
{
    public class AndroidSocialSettingsManager : SocialSettings
    {
        public AndroidSocialSettingsManager(PrebuildSettingsData data)
        {
            VkAppId = DecryptionHelper.Decrypt(data.SocialSettings.VkAppId);
            VkToken = DecryptionHelper.Decrypt(data.SocialSettings.VkToken);
            FbAppId = DecryptionHelper.Decrypt(data.SocialSettings.FbAppId);
        }
    }
}
