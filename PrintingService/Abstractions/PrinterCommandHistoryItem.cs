/*
 * Holds a flat record of one printer command keyed by PrinterCommandId, carrying the same data as
 * PrinterCommand plus ShouldBeSigned and Signature. Most properties use explicit private backing
 * fields with plain get and set bodies, so they behave exactly like auto-properties, with no
 * validation, change notification or derived values.
 */
using System;

namespace PrintingService.Abstractions
{
    public class PrinterCommandHistoryItem
    {
        /// <summary>
        /// Each field backs one property below; unset fields keep C# defaults, such as 0 for the
        /// ids and Error and null for strings and the nullable times.
        /// </summary>
        private int _PrinterCommandId;
        private int _PrinterId;
        private PrinterCommandType _CommandType;
        private string _Description;
        private string _User;
        private int _Error;
        private string _ErrorDescription;
        private string _ErrorDetails;
        private DateTime _Queued;
        private DateTime? _Started;
        private DateTime? _Finished;
        private PrinterCommandStatus _Status;
        private string _DiscardReason;

        /// <summary>
        /// Non-nullable here, whereas PrinterCommand.Id is int?, so a missing id has no null form
        /// and reads as 0.
        /// </summary>
        public int PrinterCommandId
        {
            get
            {
                return _PrinterCommandId;
            }
            set
            {
                _PrinterCommandId = value;
            }
        }

        public int PrinterId
        {
            get
            {
                return _PrinterId;
            }
            set
            {
                _PrinterId = value;
            }
        }

        public PrinterCommandType CommandType
        {
            get
            {
                return _CommandType;
            }
            set
            {
                _CommandType = value;
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        public string User
        {
            get
            {
                return _User;
            }
            set
            {
                _User = value;
            }
        }

        public int Error
        {
            get
            {
                return _Error;
            }
            set
            {
                _Error = value;
            }
        }

        public string ErrorDescription
        {
            get
            {
                return _ErrorDescription;
            }
            set
            {
                _ErrorDescription = value;
            }
        }

        public string ErrorDetails
        {
            get
            {
                return _ErrorDetails;
            }
            set
            {
                _ErrorDetails = value;
            }
        }

        /// <summary>
        /// Queued is a plain DateTime, so if never set it reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime Queued
        {
            get
            {
                return _Queued;
            }
            set
            {
                _Queued = value;
            }
        }

        /// <summary>
        /// Started and Finished are nullable, so null means no time was assigned.
        /// </summary>
        public DateTime? Started
        {
            get
            {
                return _Started;
            }
            set
            {
                _Started = value;
            }
        }

        public DateTime? Finished
        {
            get
            {
                return _Finished;
            }
            set
            {
                _Finished = value;
            }
        }

        /// <summary>
        /// Defaults to PrinterCommandStatus.Queued, because that member's value is 0.
        /// </summary>
        public PrinterCommandStatus Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }

        public string DiscardReason
        {
            get
            {
                return _DiscardReason;
            }
            set
            {
                _DiscardReason = value;
            }
        }

        /// <summary>
        /// ShouldBeSigned and Signature are auto-properties with no PrinterCommand counterpart;
        /// nothing here ties the flag to whether Signature is filled.
        /// </summary>
        public bool ShouldBeSigned { get; set; }
        public string Signature { get; set; }
    }
}
