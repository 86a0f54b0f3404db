using System;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

public class BasicFileLogger : Logger
{
    /// <summary>
    /// The XDocument that just containing the Log XML data
    /// </summary>
    XDocument xml;

    /// <summary>
    /// Reference to the Errors element within the log XML
    /// </summary>
    XElement errors;

    /// <summary>
    /// Reference to the Warnings element within the log XML
    /// </summary>
    XElement warnings;

    /// <summary>
    /// Stores the most recently added Error or Warning XML elements in
    /// the log so we can add child Message items to them as they come.
    /// </summary>
    XElement prevErrorOrWarning;

    // Indicates whether or not we're in the prolog or epilog phase of the build.
    bool prolog = true, epilog = false;

    /// <summary>
    /// Path to the specified output file.
    /// </summary>
    string outputFile;

    /// <summary>
    /// Basic logger that creates an XML document containing all
    /// the logged events.
    /// </summary>
    /// <param name="eventSource">The source of the events</param>
    public override void Initialize(IEventSource eventSource)
    {
        if (Parameters == null)
        {
            throw new LoggerException("Log file was not set.");
        }

        // Exactly one parameter is accepted: "build.xml" passes, "a.xml;b.xml" throws, and ";" or
        // an empty string throws since its first entry is empty.
        string[] paramSet = Parameters.Split(';');

        if (string.IsNullOrEmpty(paramSet[0]))
        {
            throw new LoggerException("Log file was not set.");
        }

        if (paramSet.Length > 1)
        {
            throw new LoggerException("Too many parameters passed.");
        }

        outputFile = paramSet[0];

        // Initialize the logger XML that will be written to the file
        xml = new XDocument(
            new XElement("MsBuildLog")
        );
        // The order of the sections here is the order they appear in the saved report.
        xml.Root.Add(new XElement("Prolog", new XElement("Messages")));
        xml.Root.Add(new XElement("Errors"));
        // Errors and warnings are reached through these cached references, while the Prolog and
        // Epilog lists are found by name for each message.
        errors = xml.Root.Element("Errors");
        xml.Root.Add(new XElement("Warnings"));
        warnings = xml.Root.Element("Warnings");
        xml.Root.Add(new XElement("Epilog", new XElement("Messages")));

        eventSource.ProjectStarted += new ProjectStartedEventHandler(eventSource_ProjectStarted);
        eventSource.MessageRaised += new BuildMessageEventHandler(eventSource_MessageRaised);
        eventSource.WarningRaised += new BuildWarningEventHandler(eventSource_WarningRaised);
        eventSource.ErrorRaised += new BuildErrorEventHandler(eventSource_ErrorRaised);
        eventSource.ProjectFinished += new ProjectFinishedEventHandler(eventSource_ProjectFinished);
    }

    private void eventSource_ProjectStarted(object sender, ProjectStartedEventArgs e)
    {
        // Once a project has started, messages no longer go to Prolog; they attach to the latest
        // error or warning until a project finishes.
        prolog = false;
    }

    private void eventSource_ProjectFinished(object sender, ProjectFinishedEventArgs e)
    {
        // Any ProjectFinished event, including that of a nested project, sends all later messages
        // to Epilog for the rest of the build.
        epilog = true;
    }

    private void eventSource_ErrorRaised(object sender, BuildErrorEventArgs e)
    {
        try
        {
            errors.Add(
                new XElement("Error",
                    new XAttribute("Code",e.Code),
                    new XElement("Project",e.ProjectFile),
                    new XElement("File",e.File,
                        new XAttribute("Line",e.LineNumber),
                        new XAttribute("Col",e.ColumnNumber)
                    ),
                    new XElement("Messages",
                        new XElement("Message",e.Message)
                    )
                )
            );
            // Add appends at the end, so Last() is the element just created; later messages in the
            // build body nest under it.
            prevErrorOrWarning = errors.Elements("Error").Last();
        }
        catch {
            // Any failure while building the element is reported as a LoggerException instead of
            // the original exception.
            throw new LoggerException("Failed to log error event.");
        }
    }

    private void eventSource_WarningRaised(object sender, BuildWarningEventArgs e)
    {
        try
        {
            warnings.Add(
                new XElement("Warning",
                    new XAttribute("Code", e.Code),
                    new XElement("Project", e.ProjectFile),
                    new XElement("File", e.File,
                        new XAttribute("Line", e.LineNumber),
                        new XAttribute("Col", e.ColumnNumber)
                    ),
                    new XElement("Messages",
                        new XElement("Message", e.Message)
                    )
                )
            );
            prevErrorOrWarning = warnings.Elements("Warning").Last();
        }
        catch {
            throw new LoggerException("Failed to log warning event.");
        }
    }

    private void eventSource_MessageRaised(object sender, BuildMessageEventArgs e)
    {
        // BuildMessageEventArgs adds Importance to BuildEventArgs
        // Importance tells us the message verbosity level that is
        // needed for the message to be displayed.
        if ((e.Importance == MessageImportance.High && IsVerbosityAtLeast(LoggerVerbosity.Minimal))
            || (e.Importance == MessageImportance.Normal && IsVerbosityAtLeast(LoggerVerbosity.Normal))
            || (e.Importance == MessageImportance.Low && IsVerbosityAtLeast(LoggerVerbosity.Detailed)))
        {
            try {
                XElement message = new XElement("Message",
                    new XAttribute("Importance", e.Importance),
                    e.Message
                );
                // If we're still in the deal with prolog stuff
                if (prolog)
                {
                    xml.Root.Element("Prolog").Element("Messages").Add(message);
                }
                else if(epilog)
                {
                    xml.Root.Element("Epilog").Element("Messages").Add(message);
                }
                else if (prevErrorOrWarning != null)
                {
                    prevErrorOrWarning.Element("Messages").Add(message);
                }
            }
            catch {
                throw new LoggerException("Failed to log message event.");
            }
        }
    }

    public override void Shutdown()
    {
        try
        {
            // The whole report is built in memory and written only at shutdown, so nothing reaches
            // the file if the build ends before Shutdown runs.
            File.WriteAllText(outputFile, xml.ToString());
        }
        catch {
            throw new LoggerException("Could not write to build log file.");
        }
    }
}
