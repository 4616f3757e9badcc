/*
 * Command record with the same fields as PrinterCommand except Object, plus ShouldBeSigned and
 * Signature, and with a non-nullable PrinterCommandId in place of the nullable Id. Most properties
 * use explicit private backing fields that their accessors read and write directly, with no checks
 * or side effects, so they behave like auto-properties.
 */
using System;

namespace PrintingService;

public class PrinterCommandHistoryItem
{
    /// <summary>
    /// Defaults to 0 on a new item, unlike PrinterCommand.Id, which starts null.
    /// </summary>
    private int _PrinterCommandId;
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

    private int _PrinterId;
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

    private PrinterCommandType _CommandType;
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

    private string? _Description;
    public string? Description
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

    private string? _User;
    public string? User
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

    /// <summary>
    /// Error is a plain int, 0 on a new item.
    /// </summary>
    private int _Error;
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

    private string? _ErrorDescription;
    public string? ErrorDescription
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

    private string? _ErrorDetails;
    public string? ErrorDetails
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
    /// Non-nullable, so an unassigned value reads as DateTime.MinValue.
    /// </summary>
    private DateTime _Queued;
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
    /// Started and Finished are nullable and stay null until set.
    /// </summary>
    private DateTime? _Started;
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

    private DateTime? _Finished;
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
    /// Starts as Queued, the enum's zero value.
    /// </summary>
    private PrinterCommandStatus _Status;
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

    /// <summary>
    /// DiscardReason is nullable text, null until set.
    /// </summary>
    private string? _DiscardReason;
    public string? DiscardReason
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
    /// The two signing properties are auto-properties: false and null on a new item.
    /// </summary>
    public bool ShouldBeSigned { get; set; }

    public string? Signature { get; set; }

    public PrinterCommandHistoryItem()
    {
    }
}
