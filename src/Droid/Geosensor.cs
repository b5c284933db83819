/*
 * Adapts the Android location service to IGeoSensor. The constructor registers this object as a
 * listener on the best enabled fine-accuracy provider. OnLocationChanged caches latitude,
 * longitude, speed and heading and raises LocationChanged. The getters read that cache, except
 * GetDateTime, which queries the last known GPS fix directly.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Util;
using Android.Runtime;

using Microsoft.AppCenter.Crashes;

using System;
using FleetView.Core.Api;

namespace FleetView.Droid
{
    internal class Geosensor : Java.Lang.Object,
        FleetView.Core.Api.IGeoSensor,
        Android.Locations.ILocationListener
    {
        public event EventHandler<LocationUpdateEventArgs> LocationChanged;

        private readonly Android.Locations.LocationManager _locationManager;
        /// <summary>
        /// Holds latitude then longitude. The constructor allocates it and OnLocationChanged
        /// overwrites it in place.
        /// </summary>
        private double[] _lastKnownPosition;
        private double _lastKnownSpeed;
        private double _lastKnownHeading;

        public Geosensor() : base()
        {
            // Any failure here is reported and swallowed, so construction still succeeds. A null
            // location manager then makes GetLatLong fall into its catch and return zeros.
            try
            {
                _locationManager = (Android.Locations.LocationManager)
                    global::Android.App.Application.Context.GetSystemService(
                        global::Android.Content.Context.LocationService);
                var criteria = new Android.Locations.Criteria
                {
                    Accuracy = Android.Locations.Accuracy.Fine,
                    PowerRequirement = Android.Locations.Power.Medium
                };
                var provider = _locationManager.GetBestProvider(criteria, enabledOnly: true);
                // A minimum time and distance of zero ask for every update the provider produces.
                _locationManager.RequestLocationUpdates(provider, 0, 0, this);
                _lastKnownPosition = new double[2] { 0, 0 };
            }
            catch (Exception ex)
            {
                ApplicationLog.Report(ex);
            }
        }

        public double[] GetLatLong()
        {
            try
            {
                // Recreates the array if the constructor failed before allocating it.
                _lastKnownPosition ??= new double[2] { 0, 0 };
                // Returns a copy so callers cannot alter the cache. Zeros are returned unless the
                // "gps" provider is enabled and has a fix, even if updates come from another
                // provider.
                return _locationManager.IsProviderEnabled("gps") &&
                    _locationManager.GetLastKnownLocation("gps") != null ?
                    new double[2] { _lastKnownPosition[0], _lastKnownPosition[1] } :
                    new double[2] { 0, 0 };
            }
            catch (Exception ex)
            {
                ApplicationLog.Report(ex);
                return new double[2] { 0, 0 };
            }
        }

        public double GetSpeed()
        {
            return _lastKnownSpeed;
        }

        public DateTime GetDateTime()
        {
            // Location.Time is milliseconds since the Unix epoch, converted here to a UTC
            // DateTime; without a fix the default DateTime is returned.
            var location = _locationManager?.GetLastKnownLocation("gps");
            return location == null ? new DateTime() : DateTimeOffset.FromUnixTimeMilliseconds(location.Time).UtcDateTime;
        }

        public double GetHeading()
        {
            return _lastKnownHeading;
        }

        public void OnLocationChanged(Android.Locations.Location location)
        {
            // The event fires before the cache is updated, so handlers calling the getters see the
            // previous values.
            if (LocationChanged != null)
                LocationChanged(this, new LocationUpdateEventArgs(location.Latitude, location.Longitude));
            _lastKnownPosition[0] = location.Latitude;
            _lastKnownPosition[1] = location.Longitude;
            _lastKnownSpeed = location.Speed;
            // A bearing of 0 or -1 keeps the old heading. For example, after 90, a reading of 0
            // leaves 90.
            _lastKnownHeading = location.Bearing == -1 || location.Bearing == 0 ? _lastKnownHeading : location.Bearing;
        }

        /// <summary>
        /// These callbacks are required by the listener interface and deliberately do nothing.
        /// </summary>
        public void OnProviderDisabled(string provider) { }

        public void OnProviderEnabled(string provider) { }

        public void OnStatusChanged(string provider, [GeneratedEnum] Android.Locations.Availability status, Android.OS.Bundle extras) { }
    }
}
