/*
 * Holds one log record in memory and copies it into the generated XML log model on request. The
 * constructor stamps the current UTC time and sets the module and title. Callers then fill the
 * other properties directly, or through the integer views of type and severity. ToXmlEntry appends
 * a new entry under a given app object. It always writes title, time, id, type, module, method and
 * message. Tag, stack, step and site are written only when they are not null, and severity only
 * when it is not negative.
 */
using System;
using CentralError;

namespace ErrorSystem {

    #region Log Entry utility classes and enumerations

    #region Utility classes and enumerations
    /// <summary>
    /// Kinds of entries that can be logged.
    /// </summary>
    /// <remarks>
    /// It is recommended that users do not modify these values, use seeds,
    /// or takes ranges for enumerations because the values exactly matches
    /// their XSD schema counterparts and if these values are change or mssing
    /// then it could result in invalid log files from the User's perspective.
    /// </remarks>
    public enum LogEntryType : int {
        Debug = 0,  //!< Source is logged for debugging purposes.
        Infomation = 1,
        Warning = 2,
        Error = 3,
        AuditSuccess = 4,
        AuditFailure = 5
    }

    /// <summary>
    /// Severity level used when failures were encountered.
    /// </summary>
    ///
    /// <remarks>
    /// Typically Unused, Undefined, Final, Important, and Critical are 
    /// used together to note a failure. The remainder of the values are used
    /// when converting from a .Net Exception or regular EventLog.
    /// </remarks>
    public enum SeverityLevel : int {
        /// <summary>
        /// The only negative member, and the one value ToXmlEntry treats as "no severity", so an
        /// entry set to Unused gets no severity element.
        /// </summary>
        Unused = -1,
        Undefined = 0,  //!< It's been determined that the severity is undefined.
        Finest = 1, //!< Most reliable data
        Fine = 2,   //!< Very reliable data, but not the most precise.
        Important = 3,  //!< Less reliable data.
        Critical = 4,   //!< Final priort ot unrecoverable, entry of a new state.
        Failure = 5,    //!< Final state. operation/application failure.
        Informational = 6,   //!< Informational or Debug messages.
        DoesNotExist = 7,
        Deadlock = 8,
        AccessDenied = 9,
        Security = 10,
        Syntax = 11,
        Limit = 12,
        Hardware = 13
    }
    #endregion

    /// <summary>
    /// Defines a log entry (managed entry) that can be added to a log file.
    /// Originally this LogEntry class was meant to enable access to data
    /// that is in an XML log file in an object oriented way.  However, since
    /// it originally was used for everything, it contains a lot more
    /// variables than necessary.
    /// </summary>
    public class LogEntry {
        private DateTime _utcTstamp;
        private string _id;
        /// <summary>
        /// Left unset by the constructor, so a new entry has type Debug (0) until a caller assigns
        /// one.
        /// </summary>
        private LogEntryType _type;
        private string _tag;
        private string _module;
        private string _method;
        private string _message;
        private string _stack;
        /// <summary>
        /// Left unset by the constructor, so a new entry has severity Undefined (0), which
        /// ToXmlEntry still writes because 0 is above -1.
        /// </summary>
        private SeverityLevel _severity;
        private string _step;
        private string _site;
        private string _title;

        /// <summary>
        /// Only the time stamp, module and title are filled here. Id stays null, and type and
        /// severity keep their zero defaults.
        /// </summary>
        public LogEntry(string module, string title) {
            SetTimeStamp();
            Module = module;
            Title = title;
        }

        public DateTime UtcTimeStamp {
            set { _utcTstamp = value; }
            get { return _utcTstamp; }
        }

        public string Id {
            get { return _id; }
            set { _id = value; }
        }

        public int SeverityNum {
            get { return (int)Severity; }
            set {
                // Enum.ToObject accepts any int without checking that a member exists. For
                // example, 42 is stored as-is, and SeverityName then returns "42" instead of a
                // member name.
                Severity = (SeverityLevel)Enum.ToObject(typeof(SeverityLevel), value);
            }
        }


        /// <summary>
        /// Uses the enum's own name, so the text follows the member spelling, for example
        /// "DoesNotExist".
        /// </summary>
        public string SeverityName {
            get { return Severity.ToString(); }
        }

        public int EntryTypeNum {
            get { return (int)EntryType; }
            set {
                // Like SeverityNum, an int with no matching member is kept unchanged rather than
                // rejected. EntryTypeName then shows the number.
                EntryType = (LogEntryType)Enum.ToObject(typeof(LogEntryType), value);
            }
        }

        public string EntryTypeName {
            get { return EntryType.ToString(); }
        }

        public string Tag {
            set { _tag = value; }
            get { return _tag; }
        }

        public string Module {
            set { _module = value; }
            get { return _module; }
        }

        public string Method {
            set { _method = value; }
            get { return _method; }
        }

        public string Message {
            set { _message = value; }
            get { return _message; }
        }

        public string StackTrace {
            set { _stack = value; }
            get { return _stack; }
        }

        public SeverityLevel Severity {
            set { _severity = value; }
            get { return _severity; }
        }

        public string Step {
            set { _step = value; }
            get { return _step; }
        }

        public string Site {
            set { _site = value; }
            get { return _site; }
        }

        public LogEntryType EntryType {
            set { _type = value; }
            get { return _type; }
        }

        public string Title {
            set { _title = value; }
            get { return _title; }
        }

        /// <summary>
        /// Sets the time stamp to the current date and time UTC time.
        /// </summary>
        public DateTime SetTimeStamp() {
            // Returns the value it stored, so a caller can re-stamp an existing entry and read the
            // new time in one call.
            _utcTstamp = DateTime.UtcNow;
            return _utcTstamp;
        }

        /// <summary>
        /// Converts the object oriented class to an XML based LogEntry.
        /// </summary>
        /// <param name="app">An instantiated XML based appType object.</param>
        /// <returns>A logentryType entry that can be added to the xml object.</returns>
        ///
        /// <remarks>
        /// This function can be called after the xml object has been filled
        /// by the caller to this function, or it can be called before the
        /// xml object has to have anything in it.
        /// </remarks>
        public CentralError.logentryType ToXmlEntry(ref CentralError.appType app) {
            // The XML entry is created on app's logentry collection before any field is filled.
            // Each call therefore starts a separate entry, whatever app already holds.
            CentralError.logentryType xentry = app.logentry.Append();

            // required entities.
            xentry.title.Append().Value = this.Title;
            // The round-trip pattern ("o") is culture-invariant, so every machine writes the same
            // ISO 8601 text.
            xentry.utcTstamp.Append().Value = this.UtcTimeStamp.ToString("o");
            xentry.id.Append().Value = this.Id;
            // Written as the integer value, not the name, because the enum values mirror the
            // schema's values.
            xentry.type2.Append().Value = this.EntryTypeNum;

            // optional entities.
            if (this.Tag != null)
                xentry.tag.Append().Value = this.Tag;
            // Module, method and message have no null check, unlike tag, stack, step and site, so
            // they are assigned whatever the properties hold.
            xentry.module.Append().Value = this.Module;
            xentry.method.Append().Value = this.Method;
            xentry.message.Append().Value = this.Message;
            if (this.StackTrace != null)
                xentry.stack.Append().Value = this.StackTrace;
            // Enums compare by their numbers. Unused (-1) is skipped, and every value from
            // Undefined (0) to Hardware (13), or any larger int set through SeverityNum, is
            // written.
            if (this.Severity > SeverityLevel.Unused)
                xentry.severity.Append().Value = this.SeverityNum;
            if (this.Step != null)
                xentry.step.Append().Value = this.Step;
            if (this.Site != null)
                xentry.site.Append().Value = this.Site;

            // Returned so the caller can add further children to the same entry that is already
            // attached to app.
            return xentry;
        }
    }
    #endregion
}
