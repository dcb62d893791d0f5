/*
 * Holds serial-line settings and the lot-scan end code for a barcode reader as plain public
 * fields.
 */
namespace Models
{
    public class BarcodeReaderConfig
    {
        public string Model;
        public string CommPort;
        public int Baudrate;
        public int Databits;
        public string Parity;
        public string Stopbits;
        public string Handshake;
        public string LotScanEndCode;
    }
}
