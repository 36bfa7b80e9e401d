/*
 * Connects to a device over Ethernet through an MTXP connector, logs in with the given password,
 * and prints the user level reached and then the profile count and two profile checksums. The
 * parser fills Password and IpAddress before Execute runs. Execute opens one connector, and
 * TryToLogin and then PrintUserProfiles both use it. Profiles are printed even when the login
 * fails.
 */
using System;
using System.Linq;
using CommandLine;
using Brarivik.CommandLine.Common;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Interface;
namespace Zenleto.CommandLine.SetPassword
{
    [Verb("login", HelpText = "Log in and show the user level and the profile checksums")]
    public class Login : CommandBase
    {
        private readonly ILog _log = LogManager.GetLogger(typeof(Login));

        [Option('p', "old", Required = true, HelpText = "Old device password")]
        public string Password { get; set; }

        [Option('i', "ip", Required = true, HelpText = "IP Address of the device. Example: '192.168.1.239'")]
        public string IpAddress { get; set; }

        public string Port => "58554";

        public string ConnectorConfiguration => "type:" + "ETHERNET" + ";" + "address:" + IpAddress + ";" + "port:" + Port;

        /// <summary>
        /// Runs one login and prints the resulting level and the profile checksums.
        /// ArgumentException maps to ParsingFailed and any other exception to
        /// OperationFailedFromDevice. A failed login (NotLoggedIn) returns LoginFailed.
        /// </summary>
        public override ExecuteResponse Execute()
        {
            try
            {
                using (var mtxp = MtxpConnector.OpenConnector(ConnectorConfiguration))
                {
                    mtxp.Connect();

                    var loggedIn = TryToLogin(mtxp, Password ?? string.Empty);

                    // The colour is saved and restored so only this one line is green; a failed
                    // login still prints here, as "Logged in as NotLoggedIn".
                    var currentColor = Console.ForegroundColor;
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine($"Logged in as {loggedIn}");
                    Console.ForegroundColor = currentColor;

                    PrintUserProfiles(mtxp);

                    return ReturnErrorCode(loggedIn == UserLevel.NotLoggedIn ? ErrorCodes.ErrorCodeKey.LoginFailed : ErrorCodes.ErrorCodeKey.Success);
                }
            }
            catch (ArgumentException aex)
            {
                return ReturnErrorCode(ErrorCodes.ErrorCodeKey.ParsingFailed, "Parameter exception: " + aex.Message);
            }
            catch (Exception ex)
            {
                return ReturnErrorCode(ErrorCodes.ErrorCodeKey.OperationFailedFromDevice, "Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes the ASCII password to object 0x490009 subindex 0, then reads one byte back from
        /// the same object as the level. An exception from either call gives NotLoggedIn, and an
        /// empty reply gives 0 through FirstOrDefault, which is also NotLoggedIn.
        /// </summary>
        private UserLevel TryToLogin(IMtxpConnector mtxp, string password)
        {
            var passwordBytes = System.Text.Encoding.ASCII.GetBytes(password);
            byte level;
            try
            {
                mtxp.SetObj(0x490009, 0x00, passwordBytes);
                level = mtxp.GetObj(0x490009, 0x00, 0x01).FirstOrDefault();
            }
            catch (Exception)
            {
                _log.Warn("Login failed!");
                Console.WriteLine("Login failed!");
                return UserLevel.NotLoggedIn;
            }

            return (UserLevel) level;
        }

        private void PrintUserProfiles(IMtxpConnector mtxp)
        {
            // This read is outside the try, so its failure reaches Execute's general catch and
            // yields OperationFailedFromDevice.
            byte numberOfProfiles = mtxp.GetObj(0x4900A0, 0x0, 0x01).FirstOrDefault();
            Console.WriteLine($"ProfileCount: {numberOfProfiles}");
            try
            {
                // Subindices 0 and 1 are labelled as levels 2 and 3, so i=1 prints "Operator (3) -
                // CRC Bytes: " followed by each byte as two hex digits.
                for (ushort i = 0; i < 2; i++)
                {
                    var crcBytes = mtxp.GetObj(0x49009F, i, 0x01);
                    Console.WriteLine($"{(UserLevel) (i + 2)} ({(i + 2)}) - CRC Bytes: " + string.Join(" ", crcBytes.Select(x => x.ToString("X2"))));
                }
            }
            catch (Exception)
            {
                _log.Warn("Password operation failed");
            }
        }
    }
}
