/*
 * Lists USB port types, each with a Description attribute that holds its readable label.
 */
using System.ComponentModel;

namespace PrintingService.Abstractions
{
    public enum UsbPortType
    {
        [Description("USB Printing Support")]
        UsbPrintingSupport,

        [Description("USB Printing Support - Epson TM")]
        EpsonTM,

        [Description("Custom")]
        Custom
    }
}
