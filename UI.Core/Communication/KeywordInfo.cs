/*
 * Parses five status strings into keyword flags and a retry count.
 */
using System;

namespace UI.Core.Communication
{
    public class KeywordInfo
    {
        public bool ResultSuccess { get; set; }
        public bool IsSecured { get; set; }
        public bool IsAuthorized { get; set; }
        public bool IsLocked { get; set; }
        public int RetryLeft { get; set; }

        public KeywordInfo(string[] strings)
        {
            // Needs exactly five entries, in the order success, secured, authorized, locked,
            // retries; any other count throws.
            if (strings.Length != 5)
                throw new ArgumentOutOfRangeException();

            // Only the exact text "1" counts as true, so "true" or " 1" gives false. For example,
            // {"1","1","0","0","3"} gives success, secured, not authorized, not locked, and 3
            // retries.
            ResultSuccess = strings[0] == "1";
            IsSecured = strings[1] == "1";
            IsAuthorized = strings[2] == "1";
            IsLocked = strings[3] == "1";
            int retryLeft;
            // Text that is not a number leaves RetryLeft at 0 instead of throwing.
            if (int.TryParse(strings[4], out retryLeft))
            {
                RetryLeft = retryLeft;
            }
        }
    }
}
