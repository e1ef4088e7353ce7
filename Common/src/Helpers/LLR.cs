/*
 * Holds one process-wide ILLR reference, which stays null until some caller assigns Instance.
 */
using Common.Services;

namespace Common.Helpers
{
    public class LLR
    {
        private static ILLR _instance;
        public static ILLR Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }
    }
}
