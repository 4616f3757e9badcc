/*
 * Builds an exception from a PrintingServiceErrorCode. The message comes from the enum member's
 * Description attribute, falls back to the member name, and is then formatted with any arguments
 * given; the category comes from the member's category attribute. Each public constructor chains
 * into the three-argument one, which computes the message before the base Exception constructor
 * runs and then stores the code and the category.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace PrintingService.Abstractions
{
    public class PrintingServiceException : Exception
    {
        #region Construction

        public PrintingServiceException(PrintingServiceErrorCode errorCode)
            : this(errorCode, null, null)
        {
        }

        /// <summary>
        /// A call passing only the code binds to the single-argument overload instead, which hands
        /// null args on, so no formatting happens.
        /// </summary>
        public PrintingServiceException(PrintingServiceErrorCode errorCode, params object[] args)
            : this(errorCode, null, args)
        {
        }

        /// <summary>
        /// A lone Exception argument binds here rather than to the params overload, so it becomes
        /// the inner exception, not a format argument.
        /// </summary>
        public PrintingServiceException(PrintingServiceErrorCode errorCode, Exception innerException)
            : this(errorCode, innerException, null)
        {
        }

        public PrintingServiceException(PrintingServiceErrorCode errorCode, Exception innerException, params object[] args)
            : base(CreateErrorMessage(errorCode, args), innerException)
        {
            ErrorCode = errorCode;
            ErrorCategory = GetErrorCodeCategory(errorCode);
        }

        private static String GetErrorCodeDescription(PrintingServiceErrorCode errorCode)
        {
            // Any failure returns null so the caller falls back to the name; for example, a member
            // without a Description attribute, or a value with no named member (GetMember finds
            // nothing, attrs stays null), makes attrs[0] throw.
            try
            {
                Type enumType = typeof(PrintingServiceErrorCode);
                MemberInfo[] memInfo = enumType.GetMember(errorCode.ToString());
                // DeclaringType is checked so only the enum's own member is used.
                MemberInfo item = memInfo?.FirstOrDefault(m => m.DeclaringType == enumType);
                var attrs = item?.GetCustomAttributes(typeof(DescriptionAttribute), false);
                return ((DescriptionAttribute)attrs[0])?.Description;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A member without the category attribute makes attrs[0] throw, so ServerError is returned
        /// as it is when the attribute carries no category.
        /// </summary>
        private static PrintingServiceErrorCodeCategory GetErrorCodeCategory(PrintingServiceErrorCode errorCode)
        {
            try
            {
                Type enumType = typeof(PrintingServiceErrorCode);
                MemberInfo[] memInfo = enumType.GetMember(errorCode.ToString());
                MemberInfo item = memInfo?.FirstOrDefault(m => m.DeclaringType == enumType);
                var attrs = item?.GetCustomAttributes(typeof(PrintingServiceErrorCodeCategoryAttribute), false);
                var attr = ((PrintingServiceErrorCodeCategoryAttribute)attrs[0])?.Category;
                return attr ?? PrintingServiceErrorCodeCategory.ServerError;
            }
            catch
            {
                return PrintingServiceErrorCodeCategory.ServerError;
            }
        }

        private static String GetDefaultErrorCodeDescription(PrintingServiceErrorCode errorCode)
        {
            // Returns null for a value with no named member.
            return Enum.GetName(typeof(PrintingServiceErrorCode), errorCode);
        }

        public static String CreateErrorMessage(PrintingServiceErrorCode errorCode, Object[] args)
        {
            // Description text wins; a null or empty one falls back to the member name.
            String eMessage = GetErrorCodeDescription(errorCode);
            if (String.IsNullOrEmpty(eMessage))
            {
                eMessage = GetDefaultErrorCodeDescription(errorCode);
            }

            // Formatting runs only when arguments were given, so braces in a description stay
            // literal otherwise; a description such as "Printer {0} not found" with args ["P1"]
            // becomes "Printer P1 not found".
            if (args != null && args.Length > 0)
            {
                eMessage = String.Format(eMessage, args);
            }

            return eMessage;
        }

        public PrintingServiceErrorCode ErrorCode { get; private set; }
        public PrintingServiceErrorCodeCategory ErrorCategory { get; private set; }

        #endregion Construction
    }
}
