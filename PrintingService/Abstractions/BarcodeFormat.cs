/*
 * Lists the barcode symbologies an operation can request; every value is a distinct power of two,
 * so no two members share bits.
 */
namespace PrintingService.Abstractions
{
    public enum BarcodeFormat
    {
        CODABAR = 2,
        CODE_39 = 4,
        CODE_93 = 8,
        CODE_128 = 16,
        EAN_8 = 64,
        EAN_13 = 128,
        ITF = 256,
        UPC_A = 16384,
        UPC_E = 32768,
        UPC_EAN_EXTENSION = 65536,
        MSI = 131072,
        PLESSEY = 262144,
    }
}
