using System;
using System.Data;
using System.Linq;

namespace Brarivik.CommandLine.Common
{
    /// <summary>
    /// Error code definitions. Return ErrorCodeKey then to the command base in the execute method.
    /// </summary>
    public class ErrorCodes
    {
        /// <summary>
        /// Error codes definition
        /// </summary>
        public enum ErrorCodeKey
        {
            /// <summary>
            /// Everything is fine ;) 
            /// </summary>
            Success = 0,

            /// <summary>
            /// Unspecified error
            /// </summary>
            UnspecifiedError = 1,

            /// <summary>
            /// Commandline parsing failed
            /// </summary>
            ParsingFailed = 2,

            /// <summary>
            /// Application is not elevated and has no access rights
            /// </summary>
            NoAccessRights = 3,

            /// <summary>
            /// The network adapter search failed
            /// </summary>
            NetworkAdapterNotFound = 4,

            /// <summary>
            /// The MAC address of the device wasnt found.
            /// </summary>
            MacAddressNotFound = 5,

            /// <summary>
            /// The device IP address was not found
            /// </summary>
            DeviceIpAddressNotFound = 6,

            /// <summary>
            /// The network adapter IP address was not found
            /// </summary>
            NetworkAdapterIpAddressNotFound = 7,

            /// <summary>
            /// Failed to send UDP data
            /// </summary>
            FailedToSendData = 8,

            /// <summary>
            /// The device confirms the failed operation
            /// </summary>
            OperationFailedFromDevice = 9,

            /// <summary>
            /// Index out of array boundaries
            /// </summary>
            IndexOutOfRange = 10,

            /// <summary>
            /// Invalid chars in arguments
            /// </summary>
            InvalidCharacters = 11,

            /// <summary>
            /// DHCP ports are not available for the selected network adapter
            /// </summary>
            NetworkAdapterDhcpPortNotAvailable = 12,

            /// <summary>
            /// The passed filename is not supported from the device (e.g. too long)
            /// </summary>
            FileNotSupported = 13,
            
            /// <summary>
            /// Was not able to login on device
            /// </summary>
            LoginFailed = 14,


            /// <summary>
            /// Something odd and unfixable happened
            /// </summary>
            GeneralFailure = 15,

            /// <summary>
            /// Some devices were not updated successfully
            /// </summary>
            DownloadPartiallyFailed = 16,

            /// <summary>
            /// None of the device were updated successfully
            /// </summary>
            DownloadFailed = 17,
        }

        /// <summary>
        /// Maps each key's name, stored as a string, to its readable description.
        /// </summary>
        private readonly DataTable _errorCodesDataTable;

        /// <summary>
        /// Lazily created without locking, so concurrent first access can build more than one
        /// instance.
        /// </summary>
        private static ErrorCodes _errorCodes;

        /// <summary>
        /// Initiates a new instance or returns the already existing instance
        /// </summary>
        public static ErrorCodes Instance => _errorCodes ?? (_errorCodes = new ErrorCodes());

        /// <summary>
        /// Initialising error codes datatable
        /// </summary>
        public ErrorCodes()
        {
            // Both columns are strings; Rows.Add converts each enum key to its name, which
            // GetDescription then matches.
            _errorCodesDataTable = new DataTable();
            _errorCodesDataTable.Columns.Add("errorCodeKey", typeof(string));
            _errorCodesDataTable.Columns.Add("description", typeof(string));

            FillErrorCodeDataTable();
        }

        /// <summary>
        /// Each ErrorCodeKey needs a row here; a key without one gets an empty description from
        /// GetDescription.
        /// </summary>
        private void FillErrorCodeDataTable()
        {
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.Success, "Command successfully executed");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.UnspecifiedError, "Unspecified error");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.ParsingFailed, "Could not parse the command");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.NoAccessRights, "No access rights");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.NetworkAdapterNotFound, "Failed to find suitable network adapter");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.MacAddressNotFound, "Failed to find MAC address");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.DeviceIpAddressNotFound, "Failed to parse device IP address");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.NetworkAdapterIpAddressNotFound, "Failed to parse network adapter IP address");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.FailedToSendData, "Failed to send data");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.OperationFailedFromDevice, "Operation failed (response from device)");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.IndexOutOfRange, "Index out of range");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.InvalidCharacters, "Invalid characters in arguments");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.NetworkAdapterDhcpPortNotAvailable, "DHCP ports are not available for the selected network adapter");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.FileNotSupported, "The passed filename is not supported by the device");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.LoginFailed, "Unable to login on the device");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.GeneralFailure, "Some general failure occurred during download");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.DownloadPartiallyFailed, "Firmware download failed for some devices");
            _errorCodesDataTable.Rows.Add(ErrorCodeKey.DownloadFailed, "Firmware download failed");
        }

        /// <summary>
        /// Returns the error code
        /// </summary>
        /// <param name="errorCodeKey"></param>
        /// <returns></returns>
        public int GetCode(ErrorCodeKey errorCodeKey)
        {
            // The numeric value is the enum value itself, e.g. LoginFailed gives 14; keys must
            // keep their numbers to stay stable for callers.
            return (int)errorCodeKey;
        }

        /// <summary>
        /// Returns the description of the error code
        /// </summary>
        /// <param name="errorCodeKey"></param>
        /// <returns></returns>
        internal string GetDescription(ErrorCodeKey errorCodeKey)
        {
            var errorMessage = "";

            // The filter compares against the enum name, e.g. errorCodeKey = 'LoginFailed',
            // matching how rows were stored.
            var rows = _errorCodesDataTable.Select("errorCodeKey = '" + errorCodeKey + "'");

            // Only the first match is used if a key were added twice.
            if (rows.Any())
            {
                errorMessage = rows[0].Field<string>("description");
            }

            return errorMessage;
        }
    }
}
