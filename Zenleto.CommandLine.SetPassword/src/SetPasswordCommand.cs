/*
 * Changes the password of one user level on a device. Over a single MTXP connection it writes the
 * additional-level count, logs in with the old password, and sends a change request. It then logs
 * in with the new password to check that the device now reports the requested level. The change is
 * sent only after the old-password login succeeds, and the outcome is judged only by the second
 * login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommandLine;
using Brarivik.CommandLine.Common;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Interface;
namespace Zenleto.CommandLine.SetPassword
{
    /// <summary>
    /// The second argument makes this the default verb, so arguments given without a verb name are
    /// parsed as this command.
    /// </summary>
    [Verb("password", true, HelpText = "Change device password")]
    public class SetPasswordCommand : CommandBase
    {
        /// <summary>
        /// Written to object 0x4900A0, the same object PrintUserProfiles reads back as ProfileCount.
        /// </summary>
        private const byte AdditionalLevelNumber = 2;
        private readonly ILog _log = LogManager.GetLogger(typeof(SetPasswordCommand));

        [Option('n', "new", Required = true, HelpText = "New device password ")]
        public string NewPassword { get; set; }

        [Option('p', "old", Required = true, HelpText = "Old device password")]
        public string OldPassword { get; set; }

        /// <summary>
        /// Parsed as a byte, so values above 255 fail parsing. Values above 3 have no
        /// UserLevel name and print as the bare number.
        /// </summary>
        [Option('l', "level", Required = true, HelpText = "User level which password should be changed. 1 - Super user, 2 - Maintenance, 3 - Operator")]
        public byte UserLevel { get; set; }

        [Option('i', "ip", Required = true, HelpText = "IP Address of the device. Example: '192.168.1.239'")]
        public string IpAddress { get; set; }

        public string Port => "58554";
        public string ConnectorConfiguration => "type:" + "ETHERNET" + ";" + "address:" + IpAddress + ";" + "port:" + Port;

        public override ExecuteResponse Execute()
        {
            try
            {
                using (var mtxp = MtxpConnector.OpenConnector(ConnectorConfiguration))
                {
                    mtxp.Connect();

                    // Runs before any login. A failure here is only reported, and the password
                    // change still goes ahead.
                    InitMultiUserSupport(mtxp);

                    var loggedIn = TryToLogin(mtxp, OldPassword ?? string.Empty);

                    if (loggedIn != Zenleto.CommandLine.SetPassword.UserLevel.NotLoggedIn)
                    {
                        var currentColor = Console.ForegroundColor;

                        // Failures inside TrySetNewPassword are swallowed, so a rejected request
                        // shows up only as the second login not reaching the requested level.
                        TrySetNewPassword(mtxp);

                        var newPasswordLevel = TryToLogin(mtxp, NewPassword);

                        // Taken together, the test holds exactly when the level reached with the
                        // new password equals the requested one. Example: requesting 2 with a
                        // reply byte of 2 succeeds; requesting 3 with a reply of 1 fails even
                        // though isAdmin is false either way.
                        var operationsAsExpected = (UserLevel == (int)newPasswordLevel);
                        var isAdmin = UserLevel == (byte)Zenleto.CommandLine.SetPassword.UserLevel.Administrator;
                        var isLoginAndPasswordLevelsCorrect = (byte)newPasswordLevel == UserLevel &&
                                                              (operationsAsExpected || isAdmin);

                        if (isLoginAndPasswordLevelsCorrect)
                        {
                            Console.ForegroundColor = ConsoleColor.Green;
                            Console.WriteLine($"{(UserLevel) UserLevel} password set to: {NewPassword}");
                            Console.ForegroundColor = currentColor;
                        }
                        else
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine($"Unable to change {(UserLevel) UserLevel}({UserLevel}) password!");
                            Console.ForegroundColor = currentColor;
                            // The using block still disposes the connector on this early return.
                            return ReturnErrorCode(ErrorCodes.ErrorCodeKey.OperationFailedFromDevice);
                        }
                    }
                    else
                    {
                        Console.WriteLine("Login failed!");
                        // No change request has been sent on this path.
                        return ReturnErrorCode(ErrorCodes.ErrorCodeKey.LoginFailed);
                    }

                    // Success is returned only for a change that the new password confirmed.
                    return ReturnErrorCode(ErrorCodes.ErrorCodeKey.Success);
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
        /// Writes the single byte AdditionalLevelNumber (2) to object 0x4900A0, subindex 0.
        /// </summary>
        private void InitMultiUserSupport(IMtxpConnector mtxp)
        {
            try
            {
                mtxp.SetObj(0x4900A0, 0x00, new[] {AdditionalLevelNumber});
            }
            catch (Exception)
            {
                Console.WriteLine("Unable to initialize multilevel user profiles");
                _log.Warn("Unable to initialize multilevel user profiles");
            }
        }

        /// <summary>
        /// Builds the request as [level][old length][old bytes][new length][new bytes], with each
        /// length in one byte. Example: level 3, old "ab" and new "xyz" give 03 02 61 62 03 78 79
        /// 7A. The request is sent to object 0x4900A2, subindex 0.
        /// </summary>
        private void TrySetNewPassword(IMtxpConnector mtxp)
        {
            var oldPasswordBytes = System.Text.Encoding.ASCII.GetBytes(OldPassword);
            var newPasswordBytes = System.Text.Encoding.ASCII.GetBytes(NewPassword);
            var data = new List<byte>();
            data.Add(UserLevel);
            data.Add((byte)oldPasswordBytes.Length);
            data.AddRange(oldPasswordBytes);
            data.Add((byte)newPasswordBytes.Length);
            data.AddRange(newPasswordBytes);
            try
            {
                mtxp.SetObj(0x4900A2, 0x00, data.ToArray());
            }
            catch (Exception)
            {
                _log.Warn("Password operation failed");
                Console.WriteLine("Password operation failed");
            }
        }

        /// <summary>
        /// Used twice, first with the old and then with the new password. Any exception, or an
        /// empty reply through FirstOrDefault, results in NotLoggedIn (0).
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
                return Zenleto.CommandLine.SetPassword.UserLevel.NotLoggedIn;
            }

            // A byte above 3 becomes an unnamed UserLevel value and prints as its number.
            return (UserLevel) level;
        }

        private void PrintUserProfiles(IMtxpConnector mtxp)
        {
            byte numberOfProfiles = mtxp.GetObj(0x4900A0, 0x0, 0x01).FirstOrDefault();
            Console.WriteLine($"ProfileCount: {numberOfProfiles}");
            try
            {
                // Reads subindices 0 and 1 of 0x49009F and labels them as levels 2 and 3. A
                // failure stops the loop and is only logged.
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
