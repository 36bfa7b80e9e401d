/*
 * Event data carrying one ViewDevice, given to the constructor or assigned later through the
 * property; the parameterless constructor leaves it null.
 */
using System;

namespace Brarivik.ServiceTool
{
    internal class ViewDeviceFoundEventArgs : EventArgs
    {
        private ViewDevice _viewDevice;

        internal ViewDevice ViewDevice
        {
            get { return _viewDevice; }
            set { _viewDevice = value; }
        }

        internal ViewDeviceFoundEventArgs()
        {
        }

        internal ViewDeviceFoundEventArgs(ViewDevice viewDevice)
        {
            this._viewDevice = viewDevice;
        }
    }
}
