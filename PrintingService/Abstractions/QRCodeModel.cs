/*
 * Lists the QR code symbol variants, numbered 1 (Model1) through 3 (Micro).
 */
namespace PrintingService.Abstractions
{
    public enum QRCodeModel {
        Model1 = 1,
        Model2,
        Micro
    }
}
