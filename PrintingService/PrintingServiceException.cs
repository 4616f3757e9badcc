/*
 * Exception tied to a PrintingServiceErrorCode. Every constructor chains to the four-argument one,
 * which builds the message from the code's Description attribute and stores the code and its
 * category. Both attribute lookups use reflection on the enum member and swallow failures, giving
 * null or ServerError.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace PrintingService;

public class PrintingServiceException : Exception
{
    public PrintingServiceException(PrintingServiceErrorCode errorCode) : this(errorCode, null, null)
    {
    }

    /// <summary>
    /// When the second argument is an Exception, the overload taking innerException is chosen
    /// instead of this one.
    /// </summary>
    public PrintingServiceException(PrintingServiceErrorCode errorCode, params object[]? args) : this(errorCode, null, args)
    {
    }

    public PrintingServiceException(PrintingServiceErrorCode errorCode, Exception? innerException) : this(errorCode, innerException, null)
    {
    }

    /// <summary>
    /// Static helpers compute the base message before ErrorCode is assigned.
    /// </summary>
    public PrintingServiceException(PrintingServiceErrorCode errorCode, Exception? innerException, params object[]? args) : base(CreateErrorMessage(errorCode, args), innerException)
    {
        ErrorCode = errorCode;
        ErrorCategory = GetErrorCodeCategory(errorCode);
    }

    static string? GetErrorCodeDescription(PrintingServiceErrorCode errorCode)
    {
        try
        {
            var type = typeof(PrintingServiceErrorCode);
            var memberInfo = type.GetMember(errorCode.ToString())?.FirstOrDefault(m => m.DeclaringType == type);
            var attributes = memberInfo?.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // With no DescriptionAttribute the array is empty, so [0] throws
            // IndexOutOfRangeException and the catch returns null.
            return ((DescriptionAttribute?)attributes?[0])?.Description;
        }
        catch
        {
            return null;
        }
    }

    static PrintingServiceErrorCodeCategory GetErrorCodeCategory(PrintingServiceErrorCode errorCode)
    {
        try
        {
            var type = typeof(PrintingServiceErrorCode);
            var memberInfo = type.GetMember(errorCode.ToString())?.FirstOrDefault(m => m.DeclaringType == type);
            var attributes = memberInfo?.GetCustomAttributes(typeof(PrintingServiceErrorCodeCategoryAttribute), false);
            // The same empty-array path ends in the catch, so a code without the attribute counts
            // as ServerError.
            return ((PrintingServiceErrorCodeCategoryAttribute?)attributes?[0])?.Category ?? PrintingServiceErrorCodeCategory.ServerError;
        }
        catch
        {
            return PrintingServiceErrorCodeCategory.ServerError;
        }
    }

    static string GetDefaultErrorCodeDescription(PrintingServiceErrorCode errorCode)
    {
        return Enum.GetName(typeof(PrintingServiceErrorCode), errorCode)!;
    }

    public PrintingServiceErrorCode ErrorCode { get; private set; }

    public PrintingServiceErrorCodeCategory ErrorCategory { get; private set; }

    public static string CreateErrorMessage(PrintingServiceErrorCode errorCode, object[]? args)
    {
        var message = GetErrorCodeDescription(errorCode);

        if (string.IsNullOrEmpty(message))
            message = GetDefaultErrorCodeDescription(errorCode);

        // Formatting runs only when arguments are given: PrinterDoesntExist with "P1" reads
        // "Printer does not exist: P1", while without args the {0} stays literal.
        if (args != null && args.Length > 0)
            return string.Format(message, args);

        return message;
    }
}
