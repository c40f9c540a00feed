/*
 * Splits a dotted resource key into segments and classifies it for LocalizationDictionary. Empty
 * segments are dropped, so "12..Tooltip" reads like "12.Tooltip". ContentType comes from the last
 * segment. ParameterType comes from a fixed first-segment prefix or from whether the segment
 * before the content word is a non-negative integer. CollectionKey depends on both. Every property
 * is recomputed from Keys on each access, so changing Keys changes all results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.Core.Localization
{
    public class SearchKey
    {
        public SearchKey(string defaultKey)
        {
            if (string.IsNullOrEmpty(defaultKey))
            {
                // Null or empty keys throw. A key made only of dots such as "." passes this check
                // but leaves Keys empty, and PrimaryKey then throws ArgumentOutOfRangeException.
                throw new ArgumentNullException(nameof(defaultKey));
            }

            DefaultKey = defaultKey;
            Keys = defaultKey.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public string PrimaryKey
        {
            get
            {
                return Keys[0];
            }
        }

        /// <summary>
        /// Null for single-segment keys; for "12.3" it is "3".
        /// </summary>
        public string SecondaryKey
        {
            get
            {
                if (Keys.Count <= 1)
                {
                    return null;
                }

                return Keys[1];
            }
        }

        /// <summary>
        /// Set only for collection keys with at least three segments. It is the last segment for
        /// labels and the one before the content word otherwise, so both "12.3.Modes" and
        /// "12.3.Modes.Tooltip" give "Modes".
        /// </summary>
        public string CollectionKey
        {
            get
            {
                if (Keys.Count < 3)
                {
                    return null;
                }

                if (ParameterType != ParameterType.Collection)
                {
                    return null;
                }

                switch (ContentType)
                {
                    case ContentType.Label:
                        return Keys[Keys.Count - 1];
                    default:
                        return Keys[Keys.Count - 2];
                }
            }
        }

        public string DefaultKey { get; set; }

        public List<string> Keys { get; set; }

        public bool HaveParams
        {
            get
            {
                return Keys.Count > 1;
            }
        }

        /// <summary>
        /// The last segment is compared ignoring case, so "12.tooltip" is a tooltip key. Anything
        /// other than Tooltip or Description counts as a label.
        /// </summary>
        public ContentType ContentType
        {
            get
            {
                if (string.Equals(Keys[Keys.Count - 1], "Tooltip", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return ContentType.Tooltip;
                }

                if (string.Equals(Keys[Keys.Count - 1], "Description", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return ContentType.Description;
                }

                return ContentType.Label;
            }
        }

        /// <summary>
        /// Fixed prefixes are checked first, so "Menu.5" is Menu even though "5" is numeric.
        /// </summary>
        public ParameterType ParameterType
        {
            get
            {
                if (string.Equals(Keys[0], "Group", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return ParameterType.Group;
                }

                if (string.Equals(Keys[0], "Menu", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return ParameterType.Menu;
                }

                if (string.Equals(Keys[0], "DaHeader", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return ParameterType.DaHeader;
                }

                if (string.Equals(Keys[0], "DaLabel", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return ParameterType.DaLabel;
                }

                if (string.Equals(Keys[0], "IoHeader", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return ParameterType.IoHeader;
                }

                if (string.Equals(Keys[0], "Command", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return ParameterType.Command;
                }

                switch (ContentType)
                {
                    case ContentType.Label:
                        var lastKey = 0;
                        // "12.3" ends in a non-negative integer and is a Parameter key;
                        // "12.3.Modes" does not and falls through to Collection. "-1" fails the
                        // sign test.
                        if (int.TryParse(Keys[Keys.Count - 1], out lastKey) && lastKey >= 0)
                        {
                            return ParameterType.Parameter;
                        }

                        break;
                    case ContentType.Tooltip:
                    case ContentType.Description:
                        var previousKey = 0;
                        // Reads the segment before "Tooltip" or "Description". A key that is only
                        // "Tooltip" has no such segment and throws ArgumentOutOfRangeException
                        // here.
                        if (int.TryParse(Keys[Keys.Count - 2], out previousKey) && previousKey >= 0)
                        {
                            return ParameterType.Parameter;
                        }

                        break;
                }

                return ParameterType.Collection;
            }
        }
    }
}
