/*
 * Builds the ASCII SIM PIN command from an operation code and two PINs, written as
 * :cfg_pin_op:code,current,new followed by a carriage return, where code is the enum's integer
 * value.
 */
using System.Text;

using UI.Core.Conventions;


namespace UI.Core.Communication.Commands
{
    public sealed class SimPinOperationCommand : SerialPortWrapper.ICommand
    {
        public SimPinOperationCommand(SimPinOperationCode operationCode, string currentPin, string newPin)
        {
            _operationCode = operationCode;
            _currentPin = currentPin;
            _newPin = newPin;

            // Reads the properties, so the fields must be set before this line. For example, code
            // value 2 with PINs 1234 and 5678 gives :cfg_pin_op:2,1234,5678, and a null PIN leaves
            // its field empty.
            _bytes = Encoding.ASCII.GetBytes($":cfg_pin_op:{(int) OperationCode},{CurrentPin},{NewPin}\r");
        }

        public SimPinOperationCode OperationCode => _operationCode;

        public string CurrentPin => _currentPin;

        public string NewPin => _newPin;

        public byte[] Bytes => _bytes;

        #region - Fields -

        #region - Private -

        private readonly byte[] _bytes;

        private readonly SimPinOperationCode _operationCode;

        private readonly string _currentPin;

        private readonly string _newPin;

        #endregion

        #endregion
    }
}
