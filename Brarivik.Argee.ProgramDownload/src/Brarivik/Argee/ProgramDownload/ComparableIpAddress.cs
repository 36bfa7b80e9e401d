namespace Brarivik.Argee.ProgramDownload
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Net;
  using System.Net.Sockets;

  /// <summary>
  /// Contains a IP address and implements a CompareTo() method to compare it to other addresses.
  /// </summary>
  public class ComparableIpAddress : IPAddress, IComparable
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ComparableIpAddress" /> class, from a byte array.
    /// </summary>
    /// <param name="address">Bytes of an IP address.</param>
    public ComparableIpAddress(byte[] address)
      : base(address)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ComparableIpAddress" /> class, from a long containing an IP address.
    /// </summary>
    /// <param name="address">long containing an IP address.</param>
    public ComparableIpAddress(long address)
      : base(address)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ComparableIpAddress" /> class, from a byte array and a scopeId.
    /// </summary>
    /// <param name="address">Bytes of an IP address.</param>
    /// <param name="scopeid">Long value in host byte order that specifies the Scope ID.</param>
    public ComparableIpAddress(byte[] address, long scopeid)
      : base(address, scopeid)
    {
    }

    /// <summary>
    /// Compares this address to another and returns a value indicating which is greater.
    /// </summary>
    /// <param name="value">A ComparableIpAddress to see is greater than current.</param>
    /// <returns>0 if matching, -1 if smaller, 1 if larger.</returns>
    public int CompareTo(object value)
    {
      int result = 0;

      // cast object to comparable
      try
      {
        var objB = (ComparableIpAddress)value;

        // if not the same family type throw exception
        if (this.AddressFamily == objB.AddressFamily)
        {
          byte[] bytes = this.GetAddressBytes();
          byte[] bytesB = objB.GetAddressBytes();

          // compare ip
          for (int i = 0; (i < bytes.Length); i++)
          {
            if (bytes[i] < bytesB[i])
            {
              result = -1;
              break;
            }
            else if (bytes[i] > bytesB[i])
            {
              result = 1;
              break;
            }
          }
        }
        else
        {
          // An IPv4 and an IPv6 address have different byte lengths, so they are rejected before
          // indexing.
          throw new ArgumentOutOfRangeException("value", "Cannot compare two addresses not in the same Address Family.");
        }
      }
      catch (Exception e)
      {
        // Every failure, including the family mismatch thrown above and a null or
        // non-ComparableIpAddress argument, surfaces as a plain Exception with the original as
        // InnerException.
        throw new Exception("Cannot cast given object to ComparableIPAddress", e);
      }

      return result;
    }

    /// <summary>
    /// Checks to see if this IP is between two IP address.
    /// </summary>
    /// <param name="rangeStartAddress">The start Address.</param>
    /// <param name="rangeEndAddress">The end address.</param>
    /// <returns>true if in the range, else false.</returns>
    public bool IsInRange(ComparableIpAddress rangeStartAddress, ComparableIpAddress rangeEndAddress)
    {
      // Family checks run first so a mixed range reports a clear error rather than the wrapped one
      // from CompareTo.
      if (rangeStartAddress.AddressFamily != rangeEndAddress.AddressFamily)
      {
        throw new ArgumentOutOfRangeException("rangeStartAddress", string.Format("The Start Range type {0} and End Range type {1} are not compatible ip address families.", rangeStartAddress.AddressFamily.ToString(), rangeEndAddress.AddressFamily.ToString()));
      }

      if (rangeStartAddress.AddressFamily != this.AddressFamily)
      {
        throw new ArgumentOutOfRangeException("rangeStartAddress", string.Format("The range type {0} and current value type {1} are not compatible ip address families", rangeStartAddress.AddressFamily.ToString(), this.AddressFamily.ToString()));
      }

      return ((this.CompareTo(rangeStartAddress) >= 0) && (this.CompareTo(rangeEndAddress) <= 0));
    }

    /// <summary>
    /// Gets an array of all addresses in the local systems network stack.
    /// </summary>
    /// <returns>List, containing an addresses.</returns>
    public static ComparableIpAddress[] GetLocalAddresses()
    {
      IPHostEntry ipEntry = Dns.GetHostEntry(Dns.GetHostName());
      var result = new List<ComparableIpAddress>();

      // The list can mix IPv4 and IPv6 addresses.
      foreach (IPAddress address in ipEntry.AddressList)
      {
        // Rebuilding from bytes drops any IPv6 scope ID of the host address.
        result.Add(new ComparableIpAddress(address.GetAddressBytes()));
      }

      return result.ToArray();
    }

    /// <summary>
    /// Checks to see if one of the local IP addresses in the local system is between two addresses.
    /// </summary>
    /// <param name="rangeStartAddress">The start Address.</param>
    /// <param name="rangeEndAddress">The end address.</param>
    /// <returns>true if in the range, else false.</returns>
    public static bool IsLocalAddressInRange(ComparableIpAddress rangeStartAddress, ComparableIpAddress rangeEndAddress)
    {
      var result = false;
      ComparableIpAddress[] addresses = GetLocalAddresses();

      foreach (ComparableIpAddress address in addresses)
      {
        // IsInRange throws for an address whose family differs from the range, so local
        // addresses of the other family are skipped.
        if (address.AddressFamily == rangeStartAddress.AddressFamily && address.IsInRange(rangeStartAddress, rangeEndAddress))
        {
          result = true;
          break;
        }
      }

      return result;
    }
  }
}
