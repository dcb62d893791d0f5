/*
 * Serial port settings, using System.IO.Ports enums for parity and stop bits.
 */
using System.IO.Ports;

namespace Models
{
    public class SerialPortModel
    {
        public string PortName;
        public int BaudRate;
        public int DataBits;
        public Parity Parity;
        public StopBits StopBits;
    }
}
