/*
 * Tests of the shared library: log4net setup, how command classes format output and report errors,
 * and parsing of nested command-line verbs. The logging tests act on the process-wide log4net
 * repository and on the static LogManager.InstantiateLoggerFunc, which the second test puts back
 * after reading it. The command tests use a minimal CommandBase subclass, and one of them
 * redirects Console.Error into a StringWriter. The verb test feeds a case-insensitive parser a
 * plain verb, a parent verb with a child, and an unknown child.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Brarivik.CommandLine.Common;
using Brarivik.CommandLine.Common.CommandLineParserExtension;
using Brarivik.Common.Logging;
using Brarivik.Common.Logging.Log4Net;
using CommandLine;
using log4net.Appender;
using log4net.Config;
using Xunit;

namespace Brarivik.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void SetupLog4NetConfiguresOnlyFromAnExistingFile()
        {
            // A path to a file that does not exist makes SetupLog4Net return false.
            Assert.False(Log4NetLogger.SetupLog4Net(Path.Combine(Path.GetTempPath(), "no-such-log4net.xml")));

            var file = Path.GetTempFileName();
            // The XML sets up a MemoryAppender named "mem" on the root at level ALL; the test only
            // checks that this appender is in the repository afterwards.
            File.WriteAllText(file, "<log4net><appender name=\"mem\" type=\"log4net.Appender.MemoryAppender\" />" +
                                    "<root><level value=\"ALL\" /><appender-ref ref=\"mem\" /></root></log4net>");
            Assert.True(Log4NetLogger.SetupLog4Net(file));
            Assert.Contains(log4net.LogManager.GetRepository().GetAppenders(), a => a.Name == "mem");
        }

        [Fact]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoggerTakenBeforeSetupWritesThroughLog4NetNamingItsCaller()
        {
            // Running Log4NetLogger's static constructor first means the value saved from
            // InstantiateLoggerFunc already reflects whatever that constructor sets.
            RuntimeHelpers.RunClassConstructor(typeof(Log4NetLogger).TypeHandle);
            var adapter = LogManager.InstantiateLoggerFunc;
            // With the factory cleared, GetLogger hands out a logger created before any adapter is
            // involved. The factory is restored right after, so other tests see it unchanged.
            LogManager.InstantiateLoggerFunc = null;
            var log = LogManager.GetLogger(typeof(LoggingTests));
            LogManager.InstantiateLoggerFunc = adapter;

            var memory = new MemoryAppender();
            // log4net is reset and configured only after the logger exists, so the single captured
            // event shows that the early logger still writes through the current log4net setup.
            log4net.LogManager.ResetConfiguration();
            BasicConfigurator.Configure(memory);
            log.Warn("after setup");

            var entry = Assert.Single(memory.GetEvents());
            Assert.Equal("after setup", entry.RenderedMessage);
            // The caller property has the form full type name, "->", method name.
            Assert.Equal(typeof(LoggingTests).FullName + "->" + nameof(LoggerTakenBeforeSetupWritesThroughLog4NetNamingItsCaller),
                entry.LookupProperty("CallerInformation"));
        }
    }

    public class CommandBaseTests
    {
        private class TestCommand : CommandBase
        {
            public override ExecuteResponse Execute() => ReturnErrorCode(ErrorCodes.ErrorCodeKey.Success);
        }

        private static readonly ErrorCodeOutput Output = new ErrorCodeOutput { ErrorMessage = "broken", AdditionalMessage = "more" };

        [Fact]
        public void FormatOutputFollowsTheOutputMode()
        {
            var command = new TestCommand();
            // In the default mode each property becomes one tab-separated name/value line ending
            // in Environment.NewLine.
            Assert.Equal("ErrorMessage\tbroken" + Environment.NewLine + "AdditionalMessage\tmore" + Environment.NewLine, command.FormatOutput(Output));

            command.OutputFormat = CommandBase.OutputFormateEnum.Xml;
            Assert.Contains("<ErrorMessage>broken</ErrorMessage>", command.FormatOutput(Output));

            command.OutputFormat = CommandBase.OutputFormateEnum.Json;
            // JSON output is compact, with properties in declaration order.
            Assert.Equal("{\"ErrorMessage\":\"broken\",\"AdditionalMessage\":\"more\"}", command.FormatOutput(Output));
        }

        [Fact]
        public void ReturnErrorCodeWritesTheErrorOnlyForAFailure()
        {
            var error = new StringWriter();
            var saved = Console.Error;
            // Console.Error is swapped so the text ReturnErrorCode writes can be read back; the
            // finally block restores it even when an assert fails.
            Console.SetError(error);
            try
            {
                var command = new TestCommand { OutputFormat = CommandBase.OutputFormateEnum.Json };
                Assert.Equal(ErrorCodes.ErrorCodeKey.Success, command.ReturnErrorCode(ErrorCodes.ErrorCodeKey.Success).ErrorCode);
                // A Success result writes nothing to the error stream.
                Assert.Equal("", error.ToString());

                var response = command.ReturnErrorCode(ErrorCodes.ErrorCodeKey.LoginFailed);
                Assert.Equal(ErrorCodes.ErrorCodeKey.LoginFailed, response.ErrorCode);
                // ErrorCodes.Instance maps LoginFailed to the numeric code 14.
                Assert.Equal(14, ErrorCodes.Instance.GetCode(response.ErrorCode));
                // The message comes from the error code table and is written in the command's JSON
                // format with an empty AdditionalMessage.
                Assert.Equal("{\"ErrorMessage\":\"Unable to login on the device\",\"AdditionalMessage\":\"\"}", error.ToString().Trim());
            }
            finally
            {
                Console.SetError(saved);
            }
        }
    }

    public class ParseVerbsTests
    {
        [Verb("show")]
        public class ShowVerb
        {
            [Option('n', "name")] public string Name { get; set; }
        }

        /// <summary>
        /// DeviceVerb has no options of its own; its ChildVerbs attribute makes "reset" and "show"
        /// valid as the word after "device".
        /// </summary>
        [Verb("device")]
        [ChildVerbs(typeof(DeviceResetVerb), typeof(ShowVerb))]
        public class DeviceVerb
        {
        }

        [Verb("reset")]
        public class DeviceResetVerb
        {
            [Option('i', "ip", Required = true)] public string Ip { get; set; }
        }

        private static ParserResult<object> Parse(params string[] args)
        {
            // A null HelpWriter keeps the parser from printing help on errors. CaseSensitive false
            // lets "DEVICE" match the "device" verb.
            using (var parser = new Parser(s => { s.HelpWriter = null; s.CaseSensitive = false; }))
            {
                return parser.ParseVerbs<ShowVerb, DeviceVerb>(args);
            }
        }

        [Fact]
        public void ParsesPlainVerbsChildVerbsAndRefusesUnknownVerbs()
        {
            var plain = Assert.IsType<Parsed<object>>(Parse("show", "-n", "a"));
            Assert.Equal("a", Assert.IsType<ShowVerb>(plain.Value).Name);

            var child = Assert.IsType<Parsed<object>>(Parse("DEVICE", "reset", "-i", "127.0.0.1"));
            Assert.Equal("127.0.0.1", Assert.IsType<DeviceResetVerb>(child.Value).Ip);

            // "wink" is not a child of DeviceVerb, so parsing fails with BadVerbSelectedError.
            var unknown = Assert.IsType<NotParsed<object>>(Parse("device", "wink"));
            Assert.Contains(unknown.Errors, e => e.Tag == ErrorType.BadVerbSelectedError);
        }
    }
}
