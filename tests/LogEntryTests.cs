/*
 * Tests LogEntry's timestamps, its integer views of the type and severity enums, its writing into
 * the CentralError XML model, and the loading of CentralError from inside ErrorSystem. Each test
 * class's constructor first runs ErrorSystem code so its resolver is in place, then switches the
 * current culture to de-DE. The Write helper wraps the shared app element in a new appType on each
 * call, so every call appends one more logentry element under it and reads back only that last
 * one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using CentralError;
using ErrorSystem;
using Xunit;

public class LogEntryTests {
    /// <summary>
    /// The element is created by the document but never attached to it; it collects every logentry
    /// that one test writes.
    /// </summary>
    private readonly XmlElement _appElement = new XmlDocument().CreateElement("app");

    // As beside the example, CentralError.dll stands only inside ErrorSystem.dll: ErrorSystem's code runs
    // here, so its resolver is set going before a test that names CentralError's types is compiled.
    public LogEntryTests() {
        new LogEntry("m", "t");
        // A day-first culture, so a stamp written with the current culture's pattern shows.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
    }

    // Appends the entry to the app element and returns its fields as "name=text" in written order.
    private string Write(LogEntry entry) {
        appType app = new appType(_appElement);
        entry.ToXmlEntry(ref app);
        // LastChild is the logentry just appended; an element written empty reads back as "name="
        // because its InnerText is "".
        return string.Join(" ", _appElement.LastChild.ChildNodes.Cast<XmlNode>().Select(n => n.Name + "=" + n.InnerText));
    }

    [Fact]
    public void NewEntryIsStampedWithUtcNowAndReStampedOnRequest() {
        DateTime before = DateTime.UtcNow;
        LogEntry entry = new LogEntry("Billing", "Invoice not posted");
        Assert.InRange(entry.UtcTimeStamp, before, DateTime.UtcNow);
        Assert.Equal(DateTimeKind.Utc, entry.UtcTimeStamp.Kind);
        Assert.Equal("Billing", entry.Module);
        Assert.Equal("Invoice not posted", entry.Title);

        entry.UtcTimeStamp = before.AddDays(-1);
        DateTime stamped = entry.SetTimeStamp();
        Assert.Equal(stamped, entry.UtcTimeStamp);
        Assert.InRange(stamped, before, DateTime.UtcNow);
    }

    [Fact]
    public void IntegerViewsSetTheEnumsAndKeepNumbersWithNoMember() {
        LogEntry entry = new LogEntry("m", "t");
        entry.EntryTypeNum = 3;
        entry.SeverityNum = 7;
        Assert.Equal(LogEntryType.Error, entry.EntryType);
        Assert.Equal("Error", entry.EntryTypeName);
        Assert.Equal(SeverityLevel.DoesNotExist, entry.Severity);
        Assert.Equal("DoesNotExist", entry.SeverityName);

        // Neither 9 nor 42 names a member, so both numbers are kept and the names fall back to the
        // digits.
        entry.EntryTypeNum = 9;
        entry.SeverityNum = 42;
        Assert.Equal(9, entry.EntryTypeNum);
        Assert.Equal("9", entry.EntryTypeName);
        Assert.Equal(42, entry.SeverityNum);
        Assert.Equal("42", entry.SeverityName);
    }

    [Fact]
    public void ToXmlEntryAppendsEveryFieldAsANewAttachedEntry() {
        LogEntry entry = new LogEntry("Billing", "Invoice not posted");
        entry.Id = "E-1001";
        entry.EntryType = LogEntryType.AuditFailure;
        entry.Tag = "invoices";
        entry.Method = "Invoice.Post";
        entry.Message = "locked";
        entry.StackTrace = "at Invoice.Post()";
        entry.Severity = SeverityLevel.Deadlock;
        entry.Step = "post";
        entry.Site = "main-office";
        entry.UtcTimeStamp = new DateTime(2026, 12, 18, 9, 5, 7, DateTimeKind.Utc);

        // The stamp uses the round-trip "o" pattern despite the de-DE culture, and type and
        // severity are written as the enums' numbers, 5 and 8.
        Assert.Equal("title=Invoice not posted utcTstamp=2026-12-18T09:05:07.0000000Z id=E-1001 type=5 tag=invoices module=Billing"
            + " method=Invoice.Post message=locked stack=at Invoice.Post() severity=8 step=post site=main-office", Write(entry));

        appType app = new appType(_appElement);
        // A second call on the same element appends a second logentry, and the returned
        // logentryType still accepts more fields.
        entry.ToXmlEntry(ref app).site.Append().Value = "added later";
        Assert.Equal(2, _appElement.ChildNodes.Count);
        Assert.Equal("added later", _appElement.LastChild.LastChild.InnerText);
    }

    [Fact]
    public void ToXmlEntryLeavesOutNullOptionalFieldsAndOnlyUnusedSeverity() {
        LogEntry entry = new LogEntry("Startup", "Service started");
        // Null tag, stack, step and site are left out, while null id, method and message are
        // written as empty elements, and the default severity 0 is kept.
        Assert.Equal("title=Service started utcTstamp=" + entry.UtcTimeStamp.ToString("o") + " id= type=0 module=Startup method= message= severity=0", Write(entry));

        entry.Severity = SeverityLevel.Unused;
        Assert.DoesNotContain("severity", Write(entry));
    }
}

public class EmbeddedAssemblyTests {
    [Fact]
    public void ResolverLoadsCentralErrorFromInsideErrorSystem() {
        new LogEntry("m", "t");
        // No CentralError.dll stands beside the tests, so only ErrorSystem's resolver can answer.
        Assembly embedded = Assembly.Load("CentralError");
        Assert.Equal("CentralError", embedded.GetName().Name);
        // An assembly loaded from bytes has no file path, so its Location is empty.
        Assert.Equal("", embedded.Location);
        // The resolver gives nothing for a name it does not hold, so the load still fails.
        Assert.Throws<FileNotFoundException>(() => Assembly.Load("NoSuchAssembly"));
    }
}
