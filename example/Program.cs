/*
 * The library's start: logs one entry with every field set and one bare entry into one app element
 * of an XML document, and writes the document to standard output.
 */
using System;
using System.Xml;
using ErrorSystem;

class Program {
    static void Main() {
        LogEntry full = new LogEntry("Billing", "Invoice not posted");
        full.Id = "E-1001";
        full.EntryType = LogEntryType.Error;
        full.Tag = "invoices";
        full.Method = "Invoice.Post";
        full.Message = "The customer record is locked.";
        full.StackTrace = "at Invoice.Post()";
        full.Severity = SeverityLevel.Deadlock;
        full.Step = "post";
        full.Site = "main-office";

        LogEntry bare = new LogEntry("Startup", "Service started");
        bare.Severity = SeverityLevel.Unused;

        Write(full, bare);
    }

    // Names CentralError's types, so it is called only after Main has used ErrorSystem, whose resolver
    // then loads CentralError from inside ErrorSystem.dll.
    static void Write(params LogEntry[] entries) {
        XmlDocument document = new XmlDocument();
        CentralError.appType app = new CentralError.appType(document.AppendChild(document.CreateElement("app")));
        foreach (LogEntry entry in entries)
            entry.ToXmlEntry(ref app);
        document.Save(Console.Out);
        Console.WriteLine();
    }
}
