/*
 * Builds per-site history keys as prefix|siteId; for example, site 5 yields
 * HistoryBySiteAndOrder|5.
 */
namespace Common.Helpers
{
    public class HistoryHelper
    {
        public static string GetKeyPrefix()
        {
            return $"HistoryBySiteAndOrder";
        }

        public static string GetKey(int siteId)
        {
            return string.Format("{0}|{1}", GetKeyPrefix(), siteId);
        }
    }
}
