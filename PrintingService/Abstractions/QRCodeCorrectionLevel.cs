/*
 * Lists the QR code error-correction levels, numbered 1 (L) through 4 (H).
 */
namespace PrintingService.Abstractions
{
    public enum QRCodeCorrectionLevel
	{
		L = 1,
		M,
		Q,
		H
    }
}
