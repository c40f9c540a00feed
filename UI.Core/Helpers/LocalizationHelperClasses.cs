/*
 * Defines a fixed set of SIM status values that register themselves by name, so a status string
 * can be cast back to its shared instance. It also defines formatters that hold a piece of text
 * and, on Format, build a dotted key from it. The header and label formatters turn spaces into
 * underscores and lowercase the text.
 */
using System;
using System.Collections.Generic;

namespace UI.Core.Helpers
{
    public sealed class SimStatus
    {
        private readonly string _name;
        private readonly string _readable;
        private readonly int _value;

        /// <summary>
        /// Must stay declared above the instances: static fields initialise in textual order, and
        /// each constructor adds itself here, so moving this below them would leave it null when
        /// they run.
        /// </summary>
        private static readonly Dictionary<string, SimStatus> ByName =
            new Dictionary<string, SimStatus>();

        public static readonly SimStatus Absent = new SimStatus(0, "ABSENT", "Not present");
        public static readonly SimStatus Init = new SimStatus(1, "INIT", "Initializing");
        public static readonly SimStatus PinNeed = new SimStatus(2, "NEED PIN", "Require PIN");
        public static readonly SimStatus Entering = new SimStatus(3, "ENTERING", "Entering PIN");
        public static readonly SimStatus Working = new SimStatus(4, "WORKING", "Ready");
        public static readonly SimStatus PukNeed = new SimStatus(5, "NEED PUK", "Require PUK");

        private SimStatus(int value, string name, string readable = null)
        {
            _name = name;
            _value = value;
            // A null or empty readable text falls back to the name, so ToString shows the name,
            // e.g. "ABSENT", rather than nothing.
            _readable = String.IsNullOrEmpty(readable) ? name : readable;

            // Indexer assignment means a later instance with the same name replaces the earlier
            // entry instead of throwing.
            ByName[name] = this;
        }

        public override string ToString()
        {
            return _readable;
        }

        /// <summary>
        /// Looks up the exact, case-sensitive name: (SimStatus)"NEED PIN" yields PinNeed, while
        /// "Need Pin" throws InvalidCastException.
        /// </summary>
        public static explicit operator SimStatus(string name)
        {
            SimStatus status;
            if (ByName.TryGetValue(name, out status))
            {
                return status;
            }
            throw new InvalidCastException();
        }
    }

    /// <summary>
    /// Each formatter keeps the raw text from its constructor and builds the key only when Format
    /// is called.
    /// </summary>
    public static class TextFormatter
    {
        public abstract class Formatter
        {
            public string Text { get; private set; }

            protected Formatter(string text)
            {
                Text = text;
            }

            public abstract string Format();
        }

        public class CommonModelBindingFormat : Formatter
        {
            public CommonModelBindingFormat(string propertyId)
                : base(propertyId)
            {
            }

            public override string Format()
            {
                // Joins the two Vars values with a dot and appends the property id after an
                // underscore.
                return string.Format("{0}.{1}_{2}", Vars.CommonModelName, Vars.PropertyName, Text);
            }
        }

        public class IoHeader : Formatter
        {
            public IoHeader(string header) : base(header)
            {
            }

            public override string Format()
            {
                // Spaces become underscores before lowercasing, so "Baud Rate" gives
                // "ioheader.baud_rate".
                return string.Format("ioheader.{0}", Text.Replace(" ", "_").ToLower());
            }
        }

        public class DaHeader : Formatter
        {
            public DaHeader(string header) : base(header)
            {
            }

            public override string Format()
            {
                // Same normalising as IoHeader, under the daheader prefix.
                return string.Format("daheader.{0}", Text.Replace(" ", "_").ToLower());
            }
        }

        public class DaLabel : Formatter
        {
            public DaLabel(string header) : base(header)
            {
            }

            public override string Format()
            {
                // Same normalising again, under the dalabel prefix.
                return string.Format("dalabel.{0}", Text.Replace(" ", "_").ToLower());
            }
        }
    }
}
