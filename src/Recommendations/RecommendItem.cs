/*
 * Holds a recommend id, empty by default, and remaining minutes, defaulting to zero.
 */
namespace Recommendations
{
    public class RecommendItem
    {
        public string RecommendId;
        public int    RemainingMinutes;
        public RecommendItem()
        {
            RecommendId = "";
        }
    }
}
