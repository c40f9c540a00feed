/*
 * Reads a keyword status reply by finding the first line tagged "<SECSTAT>" and turning its five
 * comma-separated values into a KeywordInfo. Any reply that does not match returns a null
 * KeywordInfo as the Maybe result.
 */
using System;
using SerialPortWrapper.Response;
using Jalterex.Functional;

namespace UI.Core.Communication.Responses
{
    public class KeywordResponse : ResponseValueBase<KeywordInfo>
    {
        public KeywordResponse(byte[] bytes) : base(bytes)
        {
        }

        public override Maybe<KeywordInfo> GetResponseValues()
        {
            // Lines are separated by carriage returns, and empty lines are dropped, so a reply
            // made only of carriage returns ends here.
            string[] lines = ResponseText.Split(new[] {"\r"}, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length < 1)
                return (KeywordInfo) null;

            foreach (string line in lines)
            {
                // The tag is matched without regard to case and may appear anywhere in the line.
                // Only the first matching line is used, even if later lines also carry the tag.
                int index = line.IndexOf("<SECSTAT>", StringComparison.InvariantCultureIgnoreCase);
                if (index >= 0)
                {
                    // 9 is the length of "<SECSTAT>", so the values start right after the tag. For
                    // example, "<SECSTAT>1,1,0,0,3" leaves "1,1,0,0,3".
                    int keywordIndex = index + 9;
                    string keywordString = line.Substring(keywordIndex);
                    if (string.IsNullOrEmpty(keywordString))
                        return (KeywordInfo) null;

                    // Empty fields are dropped before counting, so "1,,0,0,3" gives four parts and
                    // is rejected. This check also keeps the KeywordInfo constructor from
                    // throwing.
                    string[] strings = keywordString.Split(new[] {","}, StringSplitOptions.RemoveEmptyEntries);
                    if (strings.Length != 5)
                        return (KeywordInfo) null;

                    return new KeywordInfo(strings);
                }
            }
            return (KeywordInfo) null;
        }
    }
}
