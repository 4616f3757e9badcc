/*
 * Lists printer connection kinds, numbered from 1 so 0 matches none, each with a display label;
 * TCP_IP displays as TCP/IP.
 */
using System.ComponentModel;

namespace PrintingService.Abstractions
{
    public enum PrinterPortType
    { 
        [Description("COM")]
        COM = 1,

        [Description("LPT")]
        LPT = 2,

        [Description("FILE")]
        FILE = 3,

        [Description("USB")]
        USB = 4,

        [Description("TCP/IP")]
        TCP_IP = 5,

        [Description("BLUETOOTH")]
        BLUETOOTH = 6
    }
}
