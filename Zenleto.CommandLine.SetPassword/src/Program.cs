using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using CommandLine;
using CommandLine.Text;
using Brarivik.CommandLine.Common;
using Brarivik.CommandLine.Common.CommandLineParserExtension;
using Brarivik.Common.Logging;
using Brarivik.Common.Logging.Log4Net;
namespace Zenleto.CommandLine.SetPassword
{
    public class Program
    {
        private static int _exitCode;
        private static ErrorCodes _errorCodes;
        private static readonly ILog Log = LogManager.GetLogger(typeof(Program));
        public static string DomainName = "Zenleto";

        /// <summary>
        /// The checks run in a fixed order: the long minus check, then the domain check, and only
        /// then parsing. The exit code comes from whichever step stops first.
        /// </summary>
        public static int Main(string[] args)
        {
            // Setup log4net configuration file if present
            if (Array.Exists(args, s => s.Contains("-y")))
            {
                // This is a substring test on every argument, so any argument containing "-y"
                // loads the configuration.
                SetupLog4Net("log4netConfig.xml");
            }

            _errorCodes = ErrorCodes.Instance;

            int exitCode;

            // The "long minus" (–, hex code 2013) is used by mistake be some users who copy/paste command lines
            // This "long minus" is not recognized as an option minus in the command-line.
            if (Array.Exists(args, s => s.Contains(@"–")))
            {
                Console.Error.WriteLine(@"Arguments contain ""-"" character (""long minus"")");
                exitCode = _errorCodes.GetCode(ErrorCodes.ErrorCodeKey.InvalidCharacters);
            }

            // Apply security
            else if (CheckAccessRight())
            {
                try
                {
                    ProcessArgs(args);
                    // _exitCode is set inside ProcessArgs by ExecuteCommand or
                    // ParseErrorCustomHelp, so it must be read afterwards. If neither runs, it
                    // keeps the static default of 0.
                    exitCode = _exitCode;
                }
                catch (Exception)
                {
                    exitCode = _errorCodes.GetCode(ErrorCodes.ErrorCodeKey.ParsingFailed);
                }
            }
            else
            {
                Console.Error.WriteLine("No access out of " + DomainName + " domains.");
                exitCode = _errorCodes.GetCode(ErrorCodes.ErrorCodeKey.UnspecifiedError);
            }
            return exitCode;
        }

        private static void Debug(object instance, string aString)
        {
            ILog log = LogManager.GetLogger(instance.GetType());
            log.Debug(aString);
        }

        private static void SetupLog4Net(string filePath)
        {
            if (Log4NetLogger.SetupLog4Net(filePath)) Log.Debug($"log4net configuration file set to {filePath}");
            else Log.Error($"log4net configuration file {filePath} does not exist.");
        }

        /// <summary>
        /// Access is granted when the user's domain contains DomainName, ignoring case. Any
        /// exception while reading the domain denies access.
        /// </summary>
        private static bool CheckAccessRight()
        {
            bool checkForDomain = false;
            try
            {
                checkForDomain = Environment.UserDomainName.ToLower().Contains(DomainName.ToLower());
            }
            catch (Exception)
            {
            }
            return checkForDomain;
        }

        /// All command-line parser errors are handled in ParseErrorCustomHelp(). 
        private static void ProcessArgs(IEnumerable<string> args)
        {
            // Re-configure parser to match requirements
            try
            {
                // With HelpWriter null the parser prints nothing itself, leaving
                // ParseErrorCustomHelp as the only writer of help text. Option names and enum
                // values are matched case-insensitively.
                using (var parser = new Parser(
                    settings =>
                    {
                        settings.HelpWriter = null;
                        settings.
                            CaseSensitive = false;
                        settings.
                            CaseInsensitiveEnumValues = true;
                    }))
                {
                    // Links the verb classes (options) to the correct CommandBase implementations for processing.
                    var verbs = parser.ParseVerbs<SetPasswordCommand, Login>(args);
                    // Process command if parsing is successful (all options are valid)
                    verbs.WithParsed(ExecuteCommand);

                    // Handle command-line parsing errors
                    verbs.WithNotParsed(errs => { ParseErrorCustomHelp(errs, verbs); });
                }
            }
            catch (Exception exception)
            {
                // Parser exceptions end here, so Main's own catch never sees them; the exit code is
                // set as that catch would.
                Console.Error.WriteLine("Parser exception: " + exception.Message);
                _exitCode = _errorCodes.GetCode(ErrorCodes.ErrorCodeKey.ParsingFailed);
            }
        }
        /// Also handles errors without any parameters since we don't have CommandBase.Execute...
        private static void ParseErrorCustomHelp(IEnumerable<global::CommandLine.Error> errs, ParserResult<object> parserResult)
        {
            var helpText = HelpText.AutoBuild(parserResult,
                onError =>
                {
                    var text = new HelpText(SentenceBuilder.Create(),
                        DomainName + " Command Line Interface")
                    {
                        AdditionalNewLineAfterOption = true,
                        AddDashesToOption = true,
                        MaximumDisplayWidth = 4000,
                        AddEnumValuesToHelpText = true,
                        Heading = DomainName + " Command Line Interface",
                    };
                    text.AddOptions(parserResult);
                    return HelpText.DefaultParsingErrorsHandler(parserResult, text);
                },
                // verbsIndex: without a chosen verb (--help, help) the verbs are listed.
                onExample => onExample, true);


            Console.Error.WriteLine(helpText);

            _exitCode = _errorCodes.GetCode(ErrorCodes.ErrorCodeKey.ParsingFailed);
        }
        
        private static void ExecuteCommand(object arg)
        {
            // The cast holds because both registered verbs, SetPasswordCommand and Login, derive
            // from CommandBase.
            var parsedOptions = (CommandBase) arg;

            try
            {
                _exitCode = (int) parsedOptions.Execute().ErrorCode;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception.Message);
                // An exception escaping Execute gives UnspecifiedError (1).
                _exitCode = _errorCodes.GetCode(ErrorCodes.ErrorCodeKey.UnspecifiedError);
            }
        }
    }
}
