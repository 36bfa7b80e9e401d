/*
 * User levels as numbered by the device; 0 means no login.
 */
namespace Zenleto.CommandLine.SetPassword
{
    public enum UserLevel
    {
        NotLoggedIn = 0,
        Administrator = 1,
        Maintenance = 2,
        Operator = 3,
    }
}
