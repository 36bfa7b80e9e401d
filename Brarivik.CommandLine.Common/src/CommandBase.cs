using CommandLine;
using System;
using Brarivik.Common.Logging;
using Brarivik.CommandLine.Common.OutputFormatter;

namespace Brarivik.CommandLine.Common
{
    /// <summary>
    /// Base implementation for basic support of commands and output options
    /// </summary>
    public abstract class CommandBase
    {
        /// <summary>
        /// Available output formates
        /// </summary>
        public enum OutputFormateEnum
        {
            /// <summary>
            /// Plain text output
            /// </summary>
            Plain = 0,
            /// <summary>
            /// XML output
            /// </summary>
            Xml = 1,
            /// <summary>
            /// JSON output
            /// </summary>
            Json = 2
        }

        /// <summary>
        /// Logs through a logger tied to CommandBase, so derived commands share the one category
        /// rather than logging under their own type.
        /// </summary>
        private readonly ILog _log = LogManager.GetLogger(typeof(CommandBase));

        /// <summary>
        /// Error code access for all commands
        /// </summary>
        public ErrorCodes ErrorCodes;
        
        /// <summary>
        /// General helper
        /// </summary>
        public Helper Helper;

        /// <summary>
        /// Init base command values
        /// </summary>
        public CommandBase()
        {
            // Both fields are filled from process-wide instances, so every command sees the same
            // helper and error table.
            Helper = Helper.HelperInstance;
            ErrorCodes = ErrorCodes.Instance;
        }
         
        /// <summary>
        /// Turns on the internal logging for debug purpose
        /// </summary>
        [Option('y', "logging", HelpText = "Turns on the internal logging for debugging", Required = false, Default = false)]
        public bool Logging { get; set; }

        /// <inheritdoc cref="OutputFormateEnum" />
        [Option('o', "outputmode", HelpText = "Tells which format to use to output the returned data.", Required = false, Default = OutputFormateEnum.Plain)]
        public OutputFormateEnum OutputFormat { get; set; }

        /// <summary>
        /// Supresses all console outputs. 
        /// Use it when combining the tool with scripts and only need the returned data.
        /// </summary>
        [Option("silent", HelpText = "Turns on silent mode. No console outputs will be shown.", Required = false, Default = false)]
        public bool IsSilent { get; set; }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <returns>Execute Response with an error code saying whether the operation was successful, an error occured or not</returns>
        public abstract ExecuteResponse Execute();

        /// <summary>
        /// Formates the returned object using the chosen format (<see cref="OutputFormat"/>)
        /// </summary>
        /// <typeparam name="T">Object type to return</typeparam>
        /// <param name="outputObject">The object which should be returned / printed into the console</param>
        /// <returns></returns>
        public string FormatOutput<T>(T outputObject)
        {
            IOutputFormatter iformatter;

            // Any value outside Json and Xml, including an undefined cast integer, falls through
            // to plain text.
            switch (OutputFormat)
            {
                case OutputFormateEnum.Json:
                    iformatter = new JsonOutputFormatter();
                    break;
                case OutputFormateEnum.Xml:
                    iformatter = new XmlOutputFormatter();
                    break;
                default:
                    iformatter = new PlainOutputFormatter();
                    break;
            }

            // Generic T is passed on unchanged, because the XML formatter builds its serializer
            // from typeof(T) rather than from the runtime type.
            return iformatter.FormatOutput<T>(outputObject);
        }

        /// <summary>
        /// Write a message to the console output
        /// </summary>
        /// <param name="output"></param>
        public void WriteToOutput(string output)
        {
            Console.WriteLine(output);
        }

        /// <summary>
        /// Write a message to the status message console output
        /// </summary>
        public void WriteStatusMessageLine(string message)
        {
            // The message is logged before the silent check, so silent mode still leaves a log
            // entry.
            _log.Info(message);

            // Silent mode suppresses every message; a null or empty message is never written.
            if (IsSilent ||
                string.IsNullOrEmpty(message))
                return;

            // Status text goes to standard error so standard output carries only the returned data
            // for scripts.
            Console.Error.WriteLine(message);
        }

        /// <summary>
        /// Write a message to the status message console output
        /// </summary>
        public void WriteStatusMessage(string message, bool clearLine = true)
        {
            // Like WriteStatusMessageLine, this writes nothing in silent mode; unlike it, it
            // logs nothing.
            if (IsSilent)
                return;

            // The previous colour is saved so the green status text does not leak into later
            // output.
            var oldColor = Console.ForegroundColor;
            Console.ForegroundColor = ConsoleColor.Green;
            try
            {
                if (clearLine)
                {
                    // Blanks the current line by overwriting it with BufferWidth - 1 spaces, then
                    // returns to column 0; with a width of 80 that writes 79 spaces, stopping
                    // before the cursor wraps.
                    Console.SetCursorPosition(0, Console.CursorTop);
                    Console.Write(new string(' ', Console.BufferWidth - 1));
                    Console.SetCursorPosition(0, Console.CursorTop);
                }
            }
            catch (Exception e)
            {
                // Cursor calls throw when the console is redirected; the message is then written
                // without clearing the line.
                Console.WriteLine("Error during writing into console!");
                Console.WriteLine(e.Message);
            }

            Console.Error.Write(message);
            Console.ForegroundColor = oldColor;
        }

        /// <summary>
        /// Outputs an error message and returns the error code to exit the application
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="additionalMessage"></param>
        public ExecuteResponse ReturnErrorCode(ErrorCodes.ErrorCodeKey errorCode, string additionalMessage = null)
        {
            // Success prints nothing, so a successful command leaves standard error empty.
            if (errorCode != ErrorCodes.ErrorCodeKey.Success)
            {
                // A null additional message becomes empty so every format shows the field rather
                // than omitting or nulling it.
                var errorOutput = new ErrorCodeOutput
                {
                    ErrorMessage = ErrorCodes.GetDescription(errorCode),
                    AdditionalMessage = additionalMessage ?? string.Empty
                };

                // The error is formatted in the chosen output mode but sent as a status line to
                // standard error.
                WriteStatusMessageLine(FormatOutput(errorOutput));
            }

            return new ExecuteResponse
            {
                ErrorCode = errorCode
            };
        }
    }
}
