/*
 * Base for converters that turn any value into one target type.
 */
using System;

namespace UI.Core.Helpers
{
    public abstract class TypeConverterBase
    {
        public abstract object Convert(object value);
    }
}
