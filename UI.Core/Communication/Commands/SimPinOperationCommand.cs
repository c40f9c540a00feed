/*
 * SIM PIN request that carries an operation code, the current PIN and a new PIN, and sends all
 * three in one comma-separated line.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands
{
    public class SimPinOperationCommand : CommandBase
    {
        public string OperationCode { get; private set; }
        public string CurrentPin { get; private set; }
        public string NewPin { get; private set; }

        public SimPinOperationCommand(string operationCode, string currentPin, string newPin) : base(":cfg_pin_op")
        {
            OperationCode = operationCode;
            CurrentPin = currentPin;
            NewPin = newPin;
        }

        public override string Command
        {
            get
            {
                // Fields appear in the order operation code, current PIN, new PIN, followed by a
                // carriage return. For example, the values "1", "1234" and "" give CommandText,
                // then ":1,1234," and a carriage return. A null value gives an empty field.
                return string.Format("{0}:{1},{2},{3}{4}", CommandText,OperationCode,CurrentPin,NewPin, "\r");
            }
        }
    }
}
