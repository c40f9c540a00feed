/*
 * One id and value pair, written as "Id:Value". For example, id 101 with value 5 gives "101:5";
 * the value is formatted with the current culture.
 */
namespace UI.Core.Communication.Commands.StoreConfiguration
{
    public class SetParameter
    {
        public int Id { get; private set; }
        public object Value { get; private set; }
        public string CommandText { get { return string.Format("{0}:{1}", Id, Value); } }

        public SetParameter(int id, object value)
        {
            Id = id;
            Value = value;
        }
    }
}
