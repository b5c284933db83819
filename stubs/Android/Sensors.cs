// Stand-in for Android.Locations, Android.Hardware and Android.Net: fixes, compass readings and
// the network state come from Device commands.
using System.Collections.Generic;
using Android.OS;

namespace Android.Locations
{
    public enum Accuracy
    {
        Fine = 1
    }

    public enum Power
    {
        Medium = 2
    }

    public enum Availability
    {
        OutOfService = 0,
        Available = 2
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public double Latitude { get; internal set; }
        public double Longitude { get; internal set; }
        public float Speed { get; internal set; }
        public float Bearing { get; internal set; }
        public long Time { get; internal set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class LocationManager : Java.Lang.Object
    {
        internal readonly List<ILocationListener> Listeners = new();

        /// <summary>
        /// Always "gps" here, whatever the criteria or enabledOnly. Android picks the best matching
        /// provider and may return null.
        /// </summary>
        public string GetBestProvider(Criteria criteria, bool enabledOnly) => "gps";

        /// <summary>
        /// Provider, minTime and minDistance are ignored here, while Android limits updates by
        /// them.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener) => Listeners.Add(listener);

        public bool IsProviderEnabled(string provider) => provider == "gps";

        public Location GetLastKnownLocation(string provider) => Device.Current.LastLocation;
    }
}

namespace Android.Hardware
{
    public enum SensorType
    {
        Orientation = 3
    }

    public enum SensorDelay
    {
        Game = 1
    }

    public enum SensorStatus
    {
        AccuracyHigh = 3
    }

    public class Sensor : Java.Lang.Object
    {
    }

    public class SensorEvent : Java.Lang.Object
    {
        public IList<float> Values { get; internal set; }
    }

    public interface ISensorEventListener
    {
        void OnSensorChanged(SensorEvent e);
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);
    }

    public class SensorManager : Java.Lang.Object
    {
        internal readonly List<ISensorEventListener> Listeners = new();

        /// <summary>
        /// Always returns a sensor here. Android returns null when the device has no sensor of that
        /// type.
        /// </summary>
        public Sensor GetDefaultSensor(SensorType type) => new Sensor();

        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay rate)
        {
            Listeners.Add(listener);
            return true;
        }

        public void UnregisterListener(ISensorEventListener listener) => Listeners.Remove(listener);
    }
}

namespace Android.Net
{
    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; internal set; }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => Device.Current.NetworkOn ? new NetworkInfo { IsConnected = true } : null;
    }
}
