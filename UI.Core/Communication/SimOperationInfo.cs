/*
 * Turns a SIM operation result code into a readable message and a success flag, and keeps the
 * operation code it belongs to.
 */
namespace UI.Core.Communication
{
    public class SimOperationInfo
    {
        public string OperationCode { get; private set; }
        public string Result { get; private set; }
        public bool Success { get; private set; }

        public SimOperationInfo(string operationCode, string resultCode)
        {
            OperationCode = operationCode;
            // Starts as false; only code "0" sets it to true.
            Success = false;
            // The code is matched as exact text, so "00" or " 0" fall to the default case.
            switch (resultCode)
            {
                    
                case "0":
                    Result = "Success";
                    Success = true;
                    break;
                case "1":
                    Result = "Bad arguments";
                    break;
                case "2":
                    Result = "Modem not ready can’t do requested operation";
                    break;
                case "3":
                    Result = "Operation error";
                    break;
                case "4":
                    Result = "Operation timeout";
                    break;
                case "5":
                    Result = "File System error";
                    break;
                // Any other code, including null, gives this message, and Success stays false.
                default:
                    Result = "Unknown error";
                    break;
            }
        }
    }
}
