/*
 * Pairs a file's remote URL with the local address of its copy under res:ConferenceData/.
 */
using System.Linq;

namespace Events.Data.Domain
{
    public struct RemoteFile
    {
        public string RemoteUrl;
        public string LocalName;
        public string LocalUrl { get; set; }

        public void SetupUrl(string value)
        {
            RemoteUrl = value;

            if (value != null)
            {
                LocalName = value.Split('/').Last();
                LocalUrl = "res:ConferenceData/" + LocalName;
            }
        }

        public static RemoteFile FromUrl(string url)
        {
            var file = new RemoteFile();
            file.SetupUrl(url);
            return file;
        }
    }
    
}
