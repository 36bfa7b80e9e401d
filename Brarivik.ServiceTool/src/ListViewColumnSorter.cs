using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using log4net;

namespace Brarivik.ServiceTool
{
    /// <summary>
    /// Compares two ListViewItems by the text of one column, for use as a ListView item sorter;
    /// SortColumn and Order decide the column and direction.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        #region members

        /// <summary>
        /// Logger.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(ListViewColumnSorter));

        /// <summary>
        /// Specifies the column to be sorted
        /// </summary>
        private int ColumnToSort;
        /// <summary>
        /// Specifies the order in which to sort (i.e. 'Ascending').
        /// </summary>
        private SortOrder OrderOfSort;
        /// <summary>
        /// Case insensitive comparer object
        /// </summary>
        private CaseInsensitiveComparer ObjectCompare;

        #endregion

        #region constructors

        /// <summary>
        /// Class constructor.  Initializes various elements
        /// </summary>
        public ListViewColumnSorter()
        {
            // Initialize the column to '0'
            ColumnToSort = 0;

            // Initialize the sort order to 'none'
            OrderOfSort = SortOrder.None;

            // Initialize the CaseInsensitiveComparer object
            ObjectCompare = new CaseInsensitiveComparer();
        }

        #endregion

        #region methods

        /// <summary>
        /// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
        /// </summary>
        /// <param name="x">First object to be compared</param>
        /// <param name="y">Second object to be compared</param>
        /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
        public int Compare(object x, object y)
        {
            int compareResult = 0;
            ListViewItem listviewX = null, listviewY = null;
            
            // Cast the objects to be compared to ListViewItem objects
            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;

            // Calculate correct return value based on object comparison
            if ((listviewY != null) && (listviewX != null) &&
                ((listviewX.SubItems.Count > ColumnToSort) & (listviewY.SubItems.Count > ColumnToSort)))
            {
                string xString = "";
                string yString = "";
                try
                {
                    xString = listviewX.SubItems[ColumnToSort].Text;
                    yString = listviewY.SubItems[ColumnToSort].Text;

                    // Check if Strings represent IP-Addresses
                    // If is IP-Address convert to any entity so the string sort can sort these IP-Addresses
                    IPAddress ipAddressX = new IPAddress(new byte[4]);
                    IPAddress ipAddressY = new IPAddress(new byte[4]);

                    // Unanchored, so text merely containing a dotted quad matches; TryParse below
                    // must also accept the whole string.
                    Regex ipRegex = new Regex("[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}");
                    Match ipMatchX = ipRegex.Match(xString);
                    Match ipMatchY = ipRegex.Match(yString);

                    // Non-short-circuit '&' runs both TryParse calls every time. Only when both
                    // cells parse as addresses are they compared by value.
                    if (ipMatchX.Success & ipMatchY.Success &
                        IPAddress.TryParse(xString, out ipAddressX) &
                        IPAddress.TryParse(yString, out ipAddressY))
                    {
                        xString = IPAddressToUInt32(ipAddressX).ToString("D10");
                        yString = IPAddressToUInt32(ipAddressY).ToString("D10");
                    }
                    else
                    {
                        // If both cells are numbers in string format, fill leading zeros
                        // so they sort as numbers and not as strings

                        // Check if Strings represents Numbers
                        Regex numberRegex = new Regex("^[0-9]+$");
                        Match regexMatchX = numberRegex.Match(xString);
                        Match regexMatchY = numberRegex.Match(yString);

                        // Only when both cells are all digits are they padded, e.g. "7" becomes
                        // "07" beside "12" and sorts before it. The shorter is padded to the
                        // length of the longer.
                        if (regexMatchX.Success & regexMatchY.Success)
                        {
                            // Fill leading zero to the other's length
                            while (xString.Length < yString.Length)
                                xString = "0" + xString;

                            // Fill leading zero to the other's length
                            while (yString.Length < xString.Length)
                                yString = "0" + yString;
                        }
                    }
                }
                catch (Exception checkSortEx)
                {

                    // On failure the strings keep whatever they held at that point, and the
                    // comparison below still runs.
                    log.Debug(checkSortEx.ToString());
                }

                // Perform the comparison
                compareResult = ObjectCompare.Compare(xString, yString);
            }

            // Calculate correct return for sort order
            if (OrderOfSort == SortOrder.Ascending)
            {
                // Ascending sort is selected, return typical result of the comparison
                return compareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // Descending sort is selected, return negative result of the comparison to implement descending sort
                return (-compareResult);
            }
            else
            {
                // With SortOrder.None every pair counts as equal.
                return 0;
            }
        }

        public uint IPAddressToUInt32(IPAddress oIP)
        {
            byte[] bytes = oIP.GetAddressBytes();
            return (Convert.ToUInt32(bytes[0]) << 24) + (Convert.ToUInt32(bytes[1]) << 16) + (Convert.ToUInt32(bytes[2]) << 8) + Convert.ToUInt32(bytes[3]);
        }

        #endregion

        #region accessors

        /// <summary>
        /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
        /// </summary>
        public int SortColumn
        {
            set
            {
                ColumnToSort = value;
            }
            get
            {
                return ColumnToSort;
            }
        }

        /// <summary>
        /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
        /// </summary>
        public SortOrder Order
        {
            set
            {
                OrderOfSort = value;
            }
            get
            {
                return OrderOfSort;
            }
        }

        #endregion

        
    }
}
