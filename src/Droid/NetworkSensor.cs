/*
 * Reports whether the phone has a connected active network by asking Android's ConnectivityManager
 * on each call; having no active network counts as not connected.
 */
using Android.Content;
using Android.Net;
using FleetView.Core.Api;

namespace FleetView.Droid
{
    /// <summary>
    /// Network status of the phone, from the ConnectivityManager.
    /// </summary>
    internal class NetworkSensor : INetworkSensor
    {
        private readonly ConnectivityManager _connectivityManager;

        public NetworkSensor(Context context)
        {
            _connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
        }

        public bool NetworkConnected()
        {
            return _connectivityManager.ActiveNetworkInfo?.IsConnected ?? false;
        }
    }
}
