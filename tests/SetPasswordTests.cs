/*
 * Tests the password and login verbs against a simulated device listed in a temporary devices
 * file. The constructor writes one device entry and points DEVICES_FILE at it, and Dispose
 * restores the variable and deletes the file. Run parses arguments for the two verbs, executes the
 * parsed command and captures the console so tests can check error codes and text. Password reads
 * back through SimulatedNetwork the password the device holds for a level, showing whether a
 * command changed it.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using Brarivik.CommandLine.Common;
using Brarivik.CommandLine.Common.CommandLineParserExtension;
using Brarivik.DeviceStandIn;
using CommandLine;
using Xunit;
using Zenleto.CommandLine.SetPassword;

namespace Brarivik.Tests
{
    public class SetPasswordTests : IDisposable
    {
        /// <summary>
        /// Read before the constructor overwrites the variable, so Dispose can put back the earlier
        /// value, including null when it was unset.
        /// </summary>
        private readonly string _savedDevicesFile = Environment.GetEnvironmentVariable("DEVICES_FILE");
        private readonly string _devicesFile = Path.GetTempFileName();

        public SetPasswordTests()
        {
            File.WriteAllText(_devicesFile, "[{\"mac\":\"00:07:46:10:00:01\",\"ip\":\"127.0.0.11\",\"protocols\":[\"MTXP\"]," +
                                            "\"mtxp\":{\"passwords\":{\"1\":\"admin\",\"2\":\"maint\",\"3\":\"oper\"}}}]");
            Environment.SetEnvironmentVariable("DEVICES_FILE", _devicesFile);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DEVICES_FILE", _savedDevicesFile);
            File.Delete(_devicesFile);
        }

        /// <summary>
        /// Level is the dictionary key, so Password(2) returns "maint" until a change succeeds.
        /// </summary>
        private static string Password(int level) => SimulatedNetwork.Find(IPAddress.Parse("127.0.0.11")).Mtxp.Passwords[level];

        /// <summary>Parses as Program.ProcessArgs does, executes the verb and captures the console.</summary>
        private static (ErrorCodes.ErrorCodeKey Code, string Out, string Error) Run(params string[] args)
        {
            var output = new StringWriter();
            var error = new StringWriter();
            // Kept so the finally block can restore the real console even when parsing or an
            // assertion throws.
            var (savedOut, savedError) = (Console.Out, Console.Error);
            Console.SetOut(output);
            Console.SetError(error);
            try
            {
                // A null HelpWriter keeps parser help text out of the captured output.
                // Case-insensitive names and enum values let "LOGIN" and "Xml" parse, as later
                // tests rely on.
                using (var parser = new Parser(s => { s.HelpWriter = null; s.CaseSensitive = false; s.CaseInsensitiveEnumValues = true; }))
                {
                    // Assert.IsType fails the test when parsing does not yield a Parsed result;
                    // only then is the value cast and executed.
                    var command = (CommandBase)Assert.IsType<Parsed<object>>(parser.ParseVerbs<SetPasswordCommand, Login>(args)).Value;
                    return (command.Execute().ErrorCode, output.ToString(), error.ToString());
                }
            }
            finally
            {
                Console.SetOut(savedOut);
                Console.SetError(savedError);
            }
        }

        [Fact]
        public void PasswordChangeThenLoginWithTheNewPasswordGivesTheLevel()
        {
            // Logs in with the level 1 password and sets the level 2 password.
            var change = Run("password", "-i", "127.0.0.11", "-p", "admin", "-n", "newmaint", "-l", "2");
            Assert.Equal(ErrorCodes.ErrorCodeKey.Success, change.Code);
            Assert.Contains("Maintenance password set to: newmaint", change.Out);
            Assert.Equal("newmaint", Password(2));

            var login = Run("LOGIN", "-i", "127.0.0.11", "-p", "newmaint");
            Assert.Contains("Logged in as Maintenance", login.Out);
            Assert.Contains("ProfileCount: 2", login.Out);
            Assert.Contains("Operator (3) - CRC Bytes: ", login.Out);
        }

        [Fact]
        public void WrongOldPasswordOrLowerLevelChangesNothing()
        {
            // A wrong old password fails at login, and a level 3 login may not set the level 2
            // password.
            var wrong = Run("password", "-i", "127.0.0.11", "-p", "wrong", "-n", "x", "-l", "3");
            Assert.Equal((ErrorCodes.ErrorCodeKey.LoginFailed, true), (wrong.Code, wrong.Out.Contains("Login failed!")));
            var lower = Run("password", "-i", "127.0.0.11", "-p", "oper", "-n", "x", "-l", "2");
            Assert.Equal((ErrorCodes.ErrorCodeKey.OperationFailedFromDevice, true), (lower.Code, lower.Out.Contains("Unable to change Maintenance(2) password!")));
            Assert.Equal("maint", Password(2));
            Assert.Equal("oper", Password(3));
            // Logging in with "x" fails, which shows that neither refused change stored it.
            var login = Run("login", "-i", "127.0.0.11", "-p", "x");
            Assert.Equal((ErrorCodes.ErrorCodeKey.LoginFailed, true), (login.Code, login.Out.Contains("Logged in as NotLoggedIn")));
        }

        [Fact]
        public void UnansweredIpGivesOperationFailedFromDeviceInTheChosenFormatUnlessSilent()
        {
            var login = Run("login", "-i", "127.0.0.99", "-p", "admin", "-o", "json");
            Assert.Equal(ErrorCodes.ErrorCodeKey.OperationFailedFromDevice, login.Code);
            Assert.StartsWith("{\"ErrorMessage\":\"Operation failed (response from device)\"", login.Error);

            var password = Run("password", "-i", "127.0.0.99", "-p", "admin", "-n", "x", "-l", "1", "-o", "Xml");
            Assert.Equal(ErrorCodes.ErrorCodeKey.OperationFailedFromDevice, password.Code);
            Assert.Contains("<ErrorMessage>Operation failed (response from device)</ErrorMessage>", password.Error);

            // With --silent the same failure writes nothing to the error stream.
            Assert.Equal("", Run("login", "-i", "127.0.0.99", "-p", "admin", "--silent").Error);
        }

        [Fact]
        public void MainRefusesOutsideAZenletoDomainAndHelpWithoutAVerbListsBothVerbs()
        {
            var (savedOut, savedError) = (Console.Out, Console.Error);
            var error = new StringWriter();
            Console.SetOut(new StringWriter());
            Console.SetError(error);
            try
            {
                int exitCode = Program.Main(new[] { "login", "-i", "127.0.0.11", "-p", "admin" });
                // These checks apply only outside a Zenleto domain; inside one, Main runs the
                // login normally.
                if (!Environment.UserDomainName.ToLower().Contains("zenleto"))
                {
                    Assert.Equal(1, exitCode);
                    Assert.Equal("No access out of Zenleto domains." + Environment.NewLine, error.ToString());
                    Assert.Equal("admin", Password(1));
                }

                // Cleared so the help checks below see only what ProcessArgs writes.
                error.GetStringBuilder().Clear();
                // ProcessArgs is private and static, so it is reached through reflection with a
                // null target.
                typeof(Program).GetMethod("ProcessArgs", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { "help" } });
                Assert.Contains(Environment.NewLine + "  password    ", error.ToString());
                Assert.Contains(Environment.NewLine + "  login       ", error.ToString());
            }
            finally
            {
                Console.SetOut(savedOut);
                Console.SetError(savedError);
            }
        }

        [Fact]
        public void MainRefusesALongMinusWithExitCode11()
        {
            var saved = Console.Error;
            Console.SetError(new StringWriter());
            try
            {
                // The option starts with an en dash (U+2013) instead of a hyphen, and Main returns
                // 11 for it.
                Assert.Equal(11, Program.Main(new[] { "login", "\u2013i", "127.0.0.11" }));
            }
            finally
            {
                Console.SetError(saved);
            }
        }
    }
}
