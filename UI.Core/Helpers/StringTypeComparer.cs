/*
 * Treats the old and new values as the same when Equals reports them equal.
 */
namespace UI.Core.Helpers
{
    public class StringTypeComparer: TypeComparerBase
    {
        public override bool Compare(object oldValue, object newValue)
        {
            return Equals(oldValue, newValue);
        }
    }
}
