using System.Collections.Generic;

namespace Events.Components.Twitter
{
    /// <summary>
    /// Receives one batch of tweets per fetch.
    /// </summary>
    public delegate void FetchCallback(IEnumerable<ITweet> result);
    public interface ITwitterService
    {
        /// <summary>
        /// Fills the tweet cache ahead of first display.
        /// </summary>
        void WurmUpCache();

        void ClearCache();

        /// <summary>
        /// Адаптивно получает старую твиты начиная с younger_than_id. 
        /// Если сервре автоиматически не закэшировал твиты, 
        /// то запрашивает их через TwitterApi.
        /// </summary>
        void FetchOldAsync(string earlierThanId, FetchCallback callback);

        /// <summary>
        /// Запрашивает все новые твиты начиная с since_id.
        /// </summary>
        void FetchNewAsync(string since_id, FetchCallback callback);
    }
}
