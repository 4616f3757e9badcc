/*
 * Groups a serial port's name and line parameters; speed, data bits, handshake and parity use the
 * enums defined alongside, and CheckParity is a separate flag.
 */
namespace PrintingService.Abstractions
{
    public class ComPortSettings
    {
        public string Name { get; set; }
        public ComPortSpeed BaudRate { get; set; }
        public ComPortDataBits DataBits { get; set; }
        public ComPortHandshake Handshake { get; set; }
        public ComPortParity Parity { get; set; }
        public bool CheckParity { get; set; }
    }
}
