// Stand-in for Google Play services (Maps, Location, Common): a GoogleMap keeps its markers,
// camera and map type and raises CameraChange when the camera moves.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Util;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
    }
}

namespace Android.Gms.Common.Apis
{
    public class Api : Java.Lang.Object
    {
    }

    public abstract class GoogleApiClient : Java.Lang.Object
    {
        public abstract bool IsConnected { get; }
        public abstract void Connect();

        public interface IConnectionCallbacks
        {
            void OnConnected(Bundle connectionHint);
            void OnConnectionSuspended(int cause);
        }

        public interface IOnConnectionFailedListener
        {
            void OnConnectionFailed(ConnectionResult result);
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Client _client = new();

            public Builder(Context context) { }

            public Builder AddConnectionCallbacks(IConnectionCallbacks listener) { _client.Callbacks.Add(listener); return this; }
            /// <summary>
            /// The listener is dropped, so no connection failure is ever reported here. Play
            /// services calls it when connecting fails.
            /// </summary>
            public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener) => this;
            public Builder AddApi(Api api) => this;
            public GoogleApiClient Build() => _client;
        }

        private class Client : GoogleApiClient
        {
            internal readonly List<IConnectionCallbacks> Callbacks = new();
            private bool _connected;

            public override bool IsConnected => _connected;

            /// <summary>
            /// Connecting to Play services takes a moment, as on a phone.
            /// </summary>
            public override void Connect()
            {
                var device = Device.Current;
                System.Threading.Tasks.Task.Delay(100).ContinueWith(t => device.Post(() =>
                {
                    _connected = true;
                    Callbacks.ForEach(c => c.OnConnected(null));
                }));
            }
        }
    }
}

namespace Android.Gms.Location
{
    using Android.Gms.Common.Apis;

    public interface ILocationListener
    {
        void OnLocationChanged(Android.Locations.Location location);
    }

    public class LocationRequest : Java.Lang.Object
    {
        public const int PriorityBalancedPowerAccuracy = 102;

        /// <summary>
        /// Priority and intervals are ignored here, so they do not change how often fixes arrive.
        /// Play services schedules updates by them.
        /// </summary>
        public LocationRequest SetPriority(int priority) => this;
        public LocationRequest SetFastestInterval(long millis) => this;
        public LocationRequest SetInterval(long millis) => this;
    }

    public interface IFusedLocationProviderApi
    {
        void RequestLocationUpdates(GoogleApiClient client, LocationRequest request, ILocationListener listener);
        void RemoveLocationUpdates(GoogleApiClient client, ILocationListener listener);
    }

    public static class LocationServices
    {
        public static Api API { get; } = new Api();

        public static IFusedLocationProviderApi FusedLocationApi { get; } = new Fused();

        private class Fused : IFusedLocationProviderApi
        {
            /// <summary>
            /// Adds the listener whether or not the client is connected, and ignores the request.
            /// Play services throws IllegalStateException when the client is not yet connected.
            /// </summary>
            public void RequestLocationUpdates(GoogleApiClient client, LocationRequest request, ILocationListener listener) => Device.Current.FusedListeners.Add(listener);
            public void RemoveLocationUpdates(GoogleApiClient client, ILocationListener listener) => Device.Current.FusedListeners.Remove(listener);
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public double Latitude { get; }
        public double Longitude { get; }

        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public override string ToString() => $"{Latitude:0.0000},{Longitude:0.0000}";
    }

    public class LatLngBounds : Java.Lang.Object
    {
        public LatLng Southwest { get; private set; }
        public LatLng Northeast { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly List<LatLng> _points = new();

            public Builder Include(LatLng point) { _points.Add(point); return this; }

            /// <summary>
            /// With no points included, Min throws InvalidOperationException here, where Android
            /// throws IllegalStateException. Bounds that cross the 180th meridian come out as plain
            /// minimum and maximum, not wrapped as Android does.
            /// </summary>
            public LatLngBounds Build() => new LatLngBounds
            {
                Southwest = new LatLng(_points.Min(p => p.Latitude), _points.Min(p => p.Longitude)),
                Northeast = new LatLng(_points.Max(p => p.Latitude), _points.Max(p => p.Longitude))
            };
        }
    }

    public class CameraPosition : Java.Lang.Object
    {
        public LatLng Target;
        public float Zoom;
        public float Bearing;

        internal CameraPosition Copy() => new CameraPosition { Target = Target, Zoom = Zoom, Bearing = Bearing };

        public static Builder InvokeBuilder(CameraPosition camera) => new Builder(camera.Copy());

        public class Builder : Java.Lang.Object
        {
            private readonly CameraPosition _camera;

            internal Builder(CameraPosition camera) => _camera = camera;

            public Builder Bearing(float bearing) { _camera.Bearing = bearing; return this; }
            public CameraPosition Build() => _camera.Copy();
        }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal string Name;
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) => new BitmapDescriptor { Name = image?.Name };
    }

    public class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position;
        internal string Title;
        internal float Rotation;
        internal BitmapDescriptor Icon;

        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetRotation(float rotation) { Rotation = rotation; return this; }
        /// <summary>
        /// The anchor is ignored here, while Android places the icon by it.
        /// </summary>
        public MarkerOptions Anchor(float u, float v) => this;
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        internal string Title;
        internal BitmapDescriptor Icon;

        public LatLng Position { get; internal set; }
        public float Rotation { get; set; }
    }
}

namespace Android.Gms.Maps
{
    using Android.Gms.Maps.Model;

    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public static class MapsInitializer
    {
        public static int Initialize(Context context) => 0;
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool CompassEnabled { get; set; } = true;
        public bool MapToolbarEnabled { get; set; } = true;
        public bool MyLocationButtonEnabled { get; set; } = true;
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal Func<CameraPosition, CameraPosition> Apply;
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition camera) => new CameraUpdate { Apply = c => camera.Copy() };

        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) =>
            new CameraUpdate { Apply = c => new CameraPosition { Target = latLng, Zoom = zoom, Bearing = c.Bearing } };

        /// <summary>
        /// No zoom limit is applied here, while Google Maps keeps the zoom within the map's
        /// maximum.
        /// </summary>
        public static CameraUpdate ZoomIn() => new CameraUpdate { Apply = c => new CameraPosition { Target = c.Target, Zoom = c.Zoom + 1, Bearing = c.Bearing } };

        /// <summary>
        /// Centres on the bounds, at the largest whole zoom at which they fit a 1080 x 1920 px
        /// screen less the padding on each side, and turns the map north.
        /// </summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate
        {
            Apply = c =>
            {
                double lonSpan = Math.Max(bounds.Northeast.Longitude - bounds.Southwest.Longitude, 1e-6);
                double latSpan = Math.Max(bounds.Northeast.Latitude - bounds.Southwest.Latitude, 1e-6);
                double zoom = Math.Min(Math.Log2((1080 - 2 * padding) * 360 / (256 * 2 * lonSpan)), Math.Log2((1920 - 2 * padding) * 180 / (256 * 2 * latSpan)));
                return new CameraPosition
                {
                    Target = new LatLng((bounds.Northeast.Latitude + bounds.Southwest.Latitude) / 2, (bounds.Northeast.Longitude + bounds.Southwest.Longitude) / 2),
                    Zoom = (float)Math.Clamp(Math.Floor(zoom), 2, 21)
                };
            }
        };
    }

    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;
        public const int MapTypeHybrid = 4;

        internal readonly List<Marker> Markers = new();
        private CameraPosition _camera = new() { Target = new LatLng(0, 0), Zoom = 2 };

        public UiSettings UiSettings { get; } = new UiSettings();
        public int MapType { get; set; } = MapTypeNormal;
        public bool MyLocationEnabled { get; set; }
        public CameraPosition CameraPosition => _camera.Copy();

        public event EventHandler<CameraChangeEventArgs> CameraChange;

        public void Clear() => Markers.Clear();

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker { Position = options.Position, Title = options.Title, Rotation = options.Rotation, Icon = options.Icon };
            Markers.Add(marker);
            return marker;
        }

        public void MoveCamera(CameraUpdate update)
        {
            _camera = update.Apply(_camera);
            CameraChange?.Invoke(this, new CameraChangeEventArgs(CameraPosition));
        }

        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        /// <summary>
        /// The camera jumps at once here and the callback is never called. Google Maps animates
        /// over the duration and reports finish or cancel to the callback.
        /// </summary>
        public void AnimateCamera(CameraUpdate update, int durationMs, ICancelableCallback callback) => MoveCamera(update);

        public interface ICancelableCallback
        {
        }

        public class CameraChangeEventArgs : EventArgs
        {
            public CameraPosition Position { get; }

            public CameraChangeEventArgs(CameraPosition position) => Position = position;
        }
    }

    public class MapView : Android.Widget.FrameLayout
    {
        internal readonly GoogleMap Map = new();

        public MapView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void OnCreate(Bundle savedInstanceState) { }
        public void OnResume() { }
        public void OnPause() { }

        public void GetMapAsync(IOnMapReadyCallback callback) => Device.Current.Post(() => callback.OnMapReady(Map));
    }
}
