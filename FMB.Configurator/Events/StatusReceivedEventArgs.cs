/*
 * Immutable holder of one received status: an int id, an untyped value and an External flag.
 * Unlike the sibling event types, it does not derive from EventArgs.
 */
namespace FMB.Configurator.Events
{
    public class StatusReceivedEventArgs
    {
        public int Id { get; private set; }
        public object Value { get; private set; }
        public bool External { get; private set; }

        public StatusReceivedEventArgs(int id, object value, bool external)
        {
            Id = id;
            Value = value;
            External = external;
        }
    }
}
