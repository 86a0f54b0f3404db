/*
 * Feeds BasicFileLogger a hand-made event source, raises project, message, error and warning
 * events in a fixed order, then reads the XML file written by Shutdown. The checks fix how
 * messages are placed by position: those before the project starts go to Prolog, a message
 * following an error goes into that error's own messages, and those after the project finishes go
 * to Epilog. Initialize must refuse parameters that name no file or more than one.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Build.Framework;
using Xunit;

namespace Tests.Logger
{
    // The logger driven the way MSBuild drives it: Initialize with an event source, events, Shutdown.
    public class BasicFileLoggerTests
    {
        /// <summary>
        /// Each helper raises its event only if the logger subscribed to it; with no handler the
        /// null-conditional call does nothing.
        /// </summary>
        private sealed class EventSource : IEventSource
        {
            public event BuildMessageEventHandler MessageRaised;
            public event BuildErrorEventHandler ErrorRaised;
            public event BuildWarningEventHandler WarningRaised;
            public event BuildStartedEventHandler BuildStarted;
            public event BuildFinishedEventHandler BuildFinished;
            public event ProjectStartedEventHandler ProjectStarted;
            public event ProjectFinishedEventHandler ProjectFinished;
            public event TargetStartedEventHandler TargetStarted;
            public event TargetFinishedEventHandler TargetFinished;
            public event TaskStartedEventHandler TaskStarted;
            public event TaskFinishedEventHandler TaskFinished;
            public event CustomBuildEventHandler CustomEventRaised;
            public event BuildStatusEventHandler StatusEventRaised;
            public event AnyEventHandler AnyEventRaised;

            public void Message(string text) => MessageRaised?.Invoke(this, new BuildMessageEventArgs(text, null, "test", MessageImportance.High));
            public void Error(string code, string text) => ErrorRaised?.Invoke(this, new BuildErrorEventArgs(null, code, "a.cs", 3, 7, 0, 0, text, null, "test"));
            public void Warning(string code, string text) => WarningRaised?.Invoke(this, new BuildWarningEventArgs(null, code, "b.cs", 5, 1, 0, 0, text, null, "test"));
            public void Started() => ProjectStarted?.Invoke(this, new ProjectStartedEventArgs("start", null, "p.proj", "Build", null, null));
            public void Finished() => ProjectFinished?.Invoke(this, new ProjectFinishedEventArgs("end", null, "p.proj", true));
        }

        [Fact]
        public void WritesPrologErrorsWarningsAndEpilog()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var source = new EventSource();
            // Parameters holds the single output file path that Initialize validates.
            var logger = new BasicFileLogger { Parameters = file, Verbosity = LoggerVerbosity.Normal };
            logger.Initialize(source);
            source.Message("before");
            source.Started();
            source.Error("E1", "broken");
            source.Message("detail of E1");
            source.Warning("W2", "careful");
            source.Finished();
            source.Message("after");
            // The XML file is read only after Shutdown, after the last event.
            logger.Shutdown();

            var root = XDocument.Load(file).Root;
            // The file is deleted before any assertion runs, so a failing check leaves nothing in
            // the temp folder.
            File.Delete(file);
            Assert.Equal(new[] { "Prolog", "Errors", "Warnings", "Epilog" }, root.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("before", root.Element("Prolog").Element("Messages").Element("Message").Value);
            var error = root.Element("Errors").Element("Error");
            Assert.Equal("E1", (string)error.Attribute("Code"));
            Assert.Equal("3", (string)error.Element("File").Attribute("Line"));
            // The message raised between E1 and W2 follows the error text inside E1's Messages,
            // not the Prolog or Epilog.
            Assert.Equal(new[] { "broken", "detail of E1" }, error.Element("Messages").Elements("Message").Select(m => m.Value));
            Assert.Equal("W2", (string)root.Element("Warnings").Element("Warning").Attribute("Code"));
            Assert.Equal("after", root.Element("Epilog").Element("Messages").Element("Message").Value);
        }

        /// <summary>
        /// Null and empty name no file, and the semicolon splits two; each case makes Initialize
        /// throw LoggerException.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("a.xml;b.xml")]
        public void RefusesMissingOrSeveralLogFiles(string parameters)
        {
            var logger = new BasicFileLogger { Parameters = parameters };
            Assert.Throws<LoggerException>(() => logger.Initialize(new EventSource()));
        }
    }
}
