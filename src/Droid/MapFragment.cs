/*
 * Shows fleet machines as rotated pins on a Google map inside a fragment, together with a drawer
 * list and a horizontal info bar of harvesters. When the shared communication client raises
 * DataRefreshed, Client_DataRefreshed builds pin models from the workgroups and live data. It then
 * hands one ordered list to UpdatePins and the drawer adapter on the UI thread, and gives the top
 * three harvesters to UpdateMachineInfoBar. Granted location permissions lead to InitializeMap,
 * whose client connection and the async map callback may finish in either order;
 * RequestLocationUpdates proceeds only once both exist. The orientation sensor, camera changes,
 * drags and buttons set _follow and _followWithHeading, which decide whether location fixes and
 * heading move the camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using static Android.Hardware.SensorManager;
using GoogleLocation = Android.Locations.Location;
using Math = System.Math;

namespace FleetView.Droid
{
    public class MapFragment : Fragment, IOnMapReadyCallback, ISensorEventListener, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener, ILocationListener
    {
        private DrawerLayout _drawerLayout;
        private ListView _machinelistDrawer;
        private GoogleMap _map;
        private MapView _mapView;
        private SensorManager _sensorManager;
        private GoogleApiClient _apiClient;
        private MachinelistAdapter _adapter;
        /// <summary>
        /// Holds markers in the same order as the located machines in the list passed to
        /// UpdatePins; UpdateMarkersBearing pairs marker i with machine i by this order.
        /// </summary>
        private List<Marker> _mapMarkers;
        private GoogleLocation _currentLocation;
        private ImageButton _switchMapTypeButton;
        private ImageButton _changeMapDirectionButton;
        private ImageButton _centerOwnPositionButton;
        private FrameLayout _frameLayout;
        private DragFrameLayout _dragLayout;
        private RecyclerView _machineInfoBar;
        private MachineInfobarAdapter _machineInfoBarAdapter;

        /// <summary>
        /// Stays true until markers first exist; the camera then fits them once, and later
        /// refreshes leave the view alone.
        /// </summary>
        private bool firstZoom = true;

        /// <summary>
        /// When set, sensor azimuth turns the camera and markers; it is cleared by a short or long
        /// drag and by the north button.
        /// </summary>
        private bool _followWithHeading;
        /// <summary>
        /// When set, each location fix animates the camera to the own position; it is cleared only
        /// by a long drag.
        /// </summary>
        private bool _follow;

        /// <summary>
        /// Last camera bearing seen in Map_CameraChange; new pins subtract it so their rotation is
        /// relative to the screen.
        /// </summary>
        private float _currentBearing;

        #region "Application life cycle"

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetHasOptionsMenu(true);

            base.Activity.Title = GetString(Resource.String.menu_map);

            InitSensorService();

            _currentBearing = 0;

            _adapter = new MachinelistAdapter(base.Activity);
            _mapMarkers = new List<Marker>();

            // Map setup needs both location permissions; otherwise they are requested with code 0,
            // which OnRequestPermissionsResult handles.
            if (ContextCompat.CheckSelfPermission(Activity, Android.Manifest.Permission.AccessCoarseLocation) == Permission.Granted &&
                ContextCompat.CheckSelfPermission(Activity, Android.Manifest.Permission.AccessFineLocation) == Permission.Granted)
            {
                InitializeMap();
            }
            else
            {
                RequestPermissions(new string[]
                {
                    Android.Manifest.Permission.AccessCoarseLocation,
                    Android.Manifest.Permission.AccessFineLocation
                }, 0);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.map, container, false);

            _drawerLayout = view.FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            _machinelistDrawer = view.FindViewById<ListView>(Resource.Id.leftDrawer);
            _machinelistDrawer.Adapter = _adapter;

            _switchMapTypeButton = view.FindViewById<ImageButton>(Resource.Id.switchMapTypeButton);
            _changeMapDirectionButton = view.FindViewById<ImageButton>(Resource.Id.changeMapDirectionButton);
            _centerOwnPositionButton = view.FindViewById<ImageButton>(Resource.Id.centerOwnPositionButton);

            _frameLayout = view.FindViewById<FrameLayout>(Resource.Id.frameLayoutMap);
            _dragLayout = view.FindViewById<DragFrameLayout>(Resource.Id.dragLayout);

            // The controller's callback ignores the captured flag; drag reactions come through the
            // MapDragged event wired in OnResume.
            _dragLayout.DragFrameLayoutController = new DragFrameLayoutController((bool captured) =>
            {
            });

            _machineInfoBarAdapter = new MachineInfobarAdapter(Activity);
            // A horizontal layout manager makes the info bar scroll sideways.
            var mLayoutManager = new LinearLayoutManager(Activity, (int)Android.Widget.Orientation.Horizontal, false);
            _machineInfoBar = view.FindViewById<RecyclerView>(Resource.Id.machineInfoBar);
            _machineInfoBar.SetAdapter(_machineInfoBarAdapter);
            _machineInfoBar.SetLayoutManager(mLayoutManager);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _mapView = view.FindViewById<MapView>(Resource.Id.mapView);

            // The MapView needs its lifecycle forwarded: OnCreate here, and OnResume and OnPause
            // in the fragment's matching methods. GetMapAsync later calls OnMapReady.
            _mapView.OnCreate(savedInstanceState);
            _mapView.GetMapAsync(this);
        }

        public override void OnResume()
        {
            _mapView.OnResume();

            // Restarts updates only if the client is already connected; otherwise OnConnected
            // starts them.
            if (_apiClient != null && _apiClient.IsConnected)
            {
                RequestLocationUpdates();
            }

            _sensorManager.RegisterListener(
                this, // register this as a listener
                _sensorManager.GetDefaultSensor(Android.Hardware.SensorType.Orientation),
                Android.Hardware.SensorDelay.Game); // orientation (rotation) speed: Game rate for smooth animations

            _switchMapTypeButton.Click += SwitchMapTypeButton_Click;
            _changeMapDirectionButton.Click += ChangeMapDirectionButton_Click;
            _centerOwnPositionButton.Click += CenterOwnPositionButton_Click;

            _dragLayout.MapDragged += MapDragged;

            ((FleetViewApplication)Activity.ApplicationContext).CommunicationClient.DataRefreshed += Client_DataRefreshed;

            // The map may not be ready on the first resume; in that case OnMapReady attaches the
            // camera handler itself.
            if (_map != null)
            {
                _map.CameraChange += Map_CameraChange;
            }

            base.OnResume();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.menu_toggle_list)
            {
                // The menu item toggles the machine list drawer open or closed.
                if (_drawerLayout.IsDrawerOpen(_machinelistDrawer))
                    _drawerLayout.CloseDrawer(_machinelistDrawer);
                else
                    _drawerLayout.OpenDrawer(_machinelistDrawer);
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnPause()
        {
            _mapView.OnPause();
            // Each subscription from OnResume is undone here, so heading and data refreshes stop
            // while the fragment is paused.
            _sensorManager.UnregisterListener(this);

            _switchMapTypeButton.Click -= SwitchMapTypeButton_Click;
            _changeMapDirectionButton.Click -= ChangeMapDirectionButton_Click;
            _centerOwnPositionButton.Click -= CenterOwnPositionButton_Click;

            _dragLayout.MapDragged -= MapDragged;

            ((FleetViewApplication)Activity.ApplicationContext).CommunicationClient.DataRefreshed -= Client_DataRefreshed;

            if (_map != null)
            {
                _map.CameraChange -= Map_CameraChange;
            }

            // Location updates stop on pause and are requested again in OnResume when the client
            // is connected.
            if (_apiClient != null && _apiClient.IsConnected)
            {
                LocationServices.FusedLocationApi.RemoveLocationUpdates(_apiClient, this);
            }

            base.OnPause();
        }

        #endregion

        #region "Activity callbacks"

        public void OnSensorChanged(SensorEvent e)
        {
            // Heading is applied only while following with heading.
            if (!_followWithHeading) return;

            // Values[0] of the orientation sensor is the azimuth in degrees. It is rounded only
            // for the compass icon; the camera and markers get the raw value. For example, 30.4
            // gives an icon turned by -30.
            var bearing = (float)Math.Round(e.Values[0]);

            using (var bitmap = RotateBitmap(Resource.Drawable.ic_compass, -bearing))
            {
                _changeMapDirectionButton.SetImageBitmap(bitmap);
            }

            UpdateCameraBearing(e.Values[0]);
            UpdateMarkersBearing(e.Values[0]);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Code 0 matches the request made in OnCreate, and only the first result, coarse
            // location, is checked before setting up the map.
            if (requestCode == 0)
            {
                if (grantResults.Length >= 1 && grantResults[0] == Permission.Granted)
                {
                    InitializeMap();
                }
            }
            else
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        #endregion

        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus status)
        {
        }

        private void InitSensorService()
        {
            try
            {
                // The explicit checks below and any other failure are reported through
                // ApplicationLog.Report instead of being rethrown, so _sensorManager may remain
                // unset.
                var serviceName = Context.SensorService;

                _sensorManager = (SensorManager)Activity.GetSystemService(serviceName);

                if (string.IsNullOrEmpty(serviceName))
                {
                    throw new ArgumentNullException("Service name", "Service name cannot be empty");
                }

                if (_sensorManager == null)
                {
                    throw new ArgumentNullException("Sensor manager", "Sensor manager cannot be null");
                }
            }
            catch (Exception e)
            {
                ApplicationLog.Report(e);
            }
        }

        private void UpdateMachineInfoBar(List<MapPinModel> machines)
        {
            // With machines shown, the map gets a 54 dp bottom margin so the bar does not cover
            // it; at density 2.0 that is 108 px. With none, the bar is hidden and the margin is 0.
            var padding = 0;

            if (machines.Count == 0)
            {
                _machineInfoBar.Visibility = ViewStates.Gone;
            }
            else
            {
                _machineInfoBar.Visibility = ViewStates.Visible;
                padding = 54;
            }

            var frameLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent)
            {
                BottomMargin = (int)(padding * Activity.Resources.DisplayMetrics.Density)
            };

            _frameLayout.LayoutParameters = frameLayoutParams;

            _machineInfoBarAdapter.UpdateMachines(machines);
            _machineInfoBarAdapter.NotifyDataSetChanged();
        }

        private void UpdateMarkersBearing(float bearing)
        {
            // Uses the same filter as UpdatePins (both coordinates non-zero), so index i lines up
            // with marker i. Rotation is heading minus bearing: heading 90 and bearing 30 give 60.
            var mapPinModels = _adapter.Machines.Where(m => m.Latitude != 0 && m.Longitude != 0).ToList();
            for (var i = 0; i < _mapMarkers.Count; i++)
            {
                _mapMarkers[i].Rotation = mapPinModels[i].Heading - bearing;
            }
        }

        private void UpdateCameraBearing(float bearing)
        {
            // Copies the current camera and replaces only the bearing; the target moves to the own
            // position when a fix exists. A 1 ms animation applies it almost at once.
            using (var cameraPosition = CameraPosition.InvokeBuilder (_map.CameraPosition).Bearing(bearing).Build ())
            {
                if (_currentLocation != null)
                {
                    cameraPosition.Target = new LatLng(_currentLocation.Latitude, _currentLocation.Longitude);
                }

                _map.AnimateCamera (CameraUpdateFactory.NewCameraPosition (cameraPosition), 1, null);
            }
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _map = googleMap;

            // The built-in compass, toolbar and location button are off; the fragment has its own
            // compass and centering buttons.
            _map.UiSettings.CompassEnabled = false;
            _map.UiSettings.MapToolbarEnabled = false;
            _map.UiSettings.MyLocationButtonEnabled = false;

            _map.CameraChange += Map_CameraChange;

            // The location client may have connected first; its updates start now.
            if (_apiClient != null && _apiClient.IsConnected)
            {
                RequestLocationUpdates();
            }
        }

        private void UpdatePins(List<MapPinModel> pins)
        {
            // Clearing the map removes every marker, so the marker list is cleared too to stay in
            // step.
            _map.Clear();
            _mapMarkers.Clear();

            foreach (var machine in pins)
            {
                // Machines with a zero latitude or longitude get no marker but remain in the
                // drawer list.
                if (machine.Latitude == 0 || machine.Longitude == 0)
                {
                    continue;
                }

                var pin = new MarkerOptions();
                pin.SetPosition(new LatLng(machine.Latitude, machine.Longitude));
                pin.SetTitle(machine.Name);
                // Rotation is relative to the current camera bearing, as in UpdateMarkersBearing.
                pin.SetRotation(machine.Heading - _currentBearing);
                // A centred anchor makes the icon rotate around the machine's position.
                pin.Anchor(0.5f, 0.5f);

                if (machine.ProductFamily == "Traktor")
                {
                    // The drawable name ends with the colour code minus its first character.
                    var identifier = Resources.GetIdentifier($"icon_map_tractor_{machine.ColorCode.Remove(0, 1)}", "drawable", Activity.PackageName);

                    if (machine.Status.ToLowerInvariant() != "offline")
                    {
                        pin.SetIcon(BitmapDescriptorFactory.FromBitmap(GetBitmapFromVectorDrawable(Activity, identifier)));
                    }
                    else
                    {
                        // Offline machines get the same icon with the offline badge drawn over it
                        // by MakePinImage.
                        pin.SetIcon(BitmapDescriptorFactory.FromBitmap(MakePinImage(identifier, Resource.Drawable.icon_map_offline)));
                    }
                }
                else
                {
                    // The grain tank level selects an icon bucket: 19 gives "00", 57 gives "40",
                    // and 120 gives "100".
                    var grainTankLevel = "00";
                    if (machine.GrainTankLevel >= 20 && machine.GrainTankLevel < 40)
                    {
                        grainTankLevel = "20";
                    }
                    if (machine.GrainTankLevel >= 40 && machine.GrainTankLevel < 60)
                    {
                        grainTankLevel = "40";
                    }
                    if (machine.GrainTankLevel >= 60 && machine.GrainTankLevel < 80)
                    {
                        grainTankLevel = "60";
                    }
                    if (machine.GrainTankLevel >= 80 && machine.GrainTankLevel < 100)
                    {
                        grainTankLevel = "80";
                    }
                    if (machine.GrainTankLevel >= 100)
                    {
                        grainTankLevel = "100";
                    }

                    var identifier = Resources.GetIdentifier($"icon_map_combine_{grainTankLevel}_{machine.ColorCode.Remove(0, 1)}", "drawable", Activity.PackageName);

                    if (machine.Status.ToLowerInvariant() != "offline")
                    {
                        pin.SetIcon(BitmapDescriptorFactory.FromBitmap(GetBitmapFromVectorDrawable(Activity, identifier)));
                    }
                    else
                    {
                        pin.SetIcon(BitmapDescriptorFactory.FromBitmap(MakePinImage(identifier, Resource.Drawable.icon_map_offline)));
                    }
                }

                _mapMarkers.Add(_map.AddMarker(pin));
            }

            // Runs only for the first refresh that produces markers, and fits them all with 150 px
            // of padding.
            if (firstZoom && _mapMarkers.Count > 0)
            {
                firstZoom = false;
                var bounds = new LatLngBounds.Builder();

                foreach (var marker in _mapMarkers)
                {
                    bounds.Include(marker.Position);
                }

                _map.MoveCamera(CameraUpdateFactory.NewLatLngBounds(bounds.Build(), 150));
            }
        }

        private void Client_DataRefreshed(object sender, EventArgs e)
        {
            // Without live data, the whole refresh is skipped and the current pins stay.
            if (((FleetViewApplication)Activity.ApplicationContext).CommunicationClient.MachineLiveData == null)
                return;

            // Tracks ids already turned into pins, so a machine listed in several workgroups gets
            // only one pin.
            var pinAdded = new List<long>();
            var workgroups = ((FleetViewApplication)Activity.ApplicationContext).CommunicationClient.Workgroups;

            var tractorPinModels = new List<MapPinModel>();
            var harvestersPinModels = new List<MapPinModel>();

            foreach (var workgroup in workgroups)
            {
                if (workgroup == null || workgroup.Machines == null || workgroup.Machines.Count == 0)
                {
                    continue;
                }

                foreach (var machine in workgroup.Machines)
                {
                    // When the user has an assigned machine, that machine and every machine of
                    // type TabletOnCombine are left out.
                    if (((FleetViewApplication)Activity.ApplicationContext).CommunicationClient.UserInfo.AssignedMachine != null &&
                        (machine.MachineId == ((FleetViewApplication)Activity.ApplicationContext).CommunicationClient.UserInfo.AssignedMachine.MachineId ||
                         machine.MachineType == "TabletOnCombine"))
                        continue;

                    if (pinAdded.Contains(machine.MachineId))
                        continue;

                    var liveData = ((FleetViewApplication)Activity.ApplicationContext).CommunicationClient.MachineLiveData.MachineData.FirstOrDefault(d => d.MachineId == machine.MachineId);
                    // Each pin starts as offline, and any matching live data then overwrites
                    // status, position and other values.
                    var machinePin = new MapPinModel
                    {
                        Name = machine.Name,
                        ProductFamily = machine.ProductFamily,
                        MachineId = machine.MachineId,
                        Status = "offline"
                    };

                    if (liveData != null)
                    {
                        machinePin.Speed = liveData.Speed;
                        machinePin.OfflineSince = liveData.OfflineSince;
                        machinePin.Status = liveData.Status;
                        machinePin.Heading = liveData.Bearing;
                        machinePin.Latitude = liveData.Latitude;
                        machinePin.Longitude = liveData.Longitude;
                        machinePin.GrainTankLevel = liveData.GraintankLevel;
                    }

                    if (machine.ProductFamily != "Traktor")
                    {
                        // The nth harvester found gets the nth harvester colour, and tractors use
                        // their own sequence. Colours follow discovery order, not the sorted
                        // display order.
                        machinePin.ColorCode = Core.Api.MachineColors.HarvesterColorCodes[harvestersPinModels.Count];
                        harvestersPinModels.Add(machinePin);
                    }
                    else
                    {
                        machinePin.ColorCode = Core.Api.MachineColors.TractorColorCodes[tractorPinModels.Count];
                        tractorPinModels.Add(machinePin);
                    }

                    pinAdded.Add(machine.MachineId);
                }
            }

            // Harvesters are sorted by status descending, grain tank level descending and name
            // ascending; tractors are sorted by status only and placed after them.
            var machines = harvestersPinModels.OrderByDescending(m => m.Status).ThenByDescending(m => m.GrainTankLevel).ThenBy(m => m.Name).ToList();
            machines.AddRange(tractorPinModels.OrderByDescending(m => m.Status).ToList());

            // Map, info bar and adapter updates are posted to the UI thread.
            Activity.RunOnUiThread(() =>
            {
                UpdatePins(machines);
                // The info bar shows the first three harvesters in the same order as the list.
                UpdateMachineInfoBar(harvestersPinModels.OrderByDescending(m => m.Status).ThenByDescending(m => m.GrainTankLevel).ThenBy(m => m.Name).Take(3).ToList());

                _adapter.Machines = machines;
                _adapter.NotifyDataSetChanged();
            });
        }

        private void Map_CameraChange(object sender, GoogleMap.CameraChangeEventArgs e)
        {
            // The bearing is recorded even while following with heading, so new pins still rotate
            // correctly.
            _currentBearing = e.Position.Bearing;

            if (_followWithHeading) return;

            // The compass icon turns opposite to the map bearing; at exactly 0 the plain north
            // icon is used.
            if (_currentBearing != 0)
            {
                using (var bitmap = RotateBitmap(Resource.Drawable.ic_compass, -_currentBearing))
                {
                    _changeMapDirectionButton.SetImageBitmap(bitmap);
                }
            }
            else
            {
                _changeMapDirectionButton.SetImageResource(Resource.Drawable.ic_compass_north);
            }
        }

        private void MapDragged(object sender, DragStatusEventArgs e)
        {
            // A short drag during heading-follow keeps position-follow but drops heading. A long
            // drag stops both. A short drag in other states changes nothing.
            if (!e.LongDrag && _followWithHeading)
            {
                _follow = true;
                _followWithHeading = false;
            }
            else
            {
                if (e.LongDrag)
                {
                    _follow = false;
                    _followWithHeading = false;
                }
            }
        }

        private void CenterOwnPositionButton_Click(object sender, EventArgs e)
        {
            // The flags are set even without a fix, so the next OnLocationChanged centres the map.
            _followWithHeading = true;
            _follow = true;

            if (_currentLocation == null) return;

            // Jumps to zoom 17 at the own position, then animates one further zoom step in.
            _map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(_currentLocation.Latitude, _currentLocation.Longitude), 17));
            _map.AnimateCamera(CameraUpdateFactory.ZoomIn());
        }

        private void ChangeMapDirectionButton_Click(object sender, EventArgs e)
        {
            _map.CameraPosition.Bearing = 0;
            _changeMapDirectionButton.SetImageResource(Resource.Drawable.ic_compass_north);
            // UpdateCameraBearing(0) turns the map north and recentres on the own position when
            // one is known. Position-follow stays on without heading.
            UpdateCameraBearing(0);

            _followWithHeading = false;
            _follow = true;
        }

        private void SwitchMapTypeButton_Click(object sender, EventArgs e)
        {
            // Toggles between normal and hybrid; any other map type switches to normal.
            _map.MapType = _map.MapType == GoogleMap.MapTypeNormal ? GoogleMap.MapTypeHybrid : GoogleMap.MapTypeNormal;
        }

        private Bitmap GetBitmapFromVectorDrawable(Context context, int drawableId)
        {
            using (var drawable = AppCompatDrawableManager.Get().GetDrawable(context, drawableId))
            {
                // Renders the vector drawable at its intrinsic size into an ARGB bitmap, because
                // markers and image buttons here take bitmaps; the caller owns the returned
                // bitmap.
                var bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888);

                using (var canvas = new Canvas(bitmap))
                {
                    drawable.SetBounds(0, 0, canvas.Width, canvas.Height);
                    drawable.Draw(canvas);
                    return bitmap;
                }
            }
        }

        private Bitmap MakePinImage(int bottomImageNameId, int topImageNameId)
        {
            Bitmap bitmapComplete = null;

            try
            {
                using (var bitmapBottom = GetBitmapFromVectorDrawable(Activity, bottomImageNameId))
                using (var bitmapTop = GetBitmapFromVectorDrawable(Activity, topImageNameId))
                {
                    var bitmapConfig = bitmapBottom.GetConfig();

                    if (bitmapConfig == null)
                        bitmapConfig = Bitmap.Config.Argb8888;

                    bitmapComplete = Bitmap.CreateBitmap(bitmapBottom.Width, bitmapBottom.Height, bitmapConfig);
                    var canvas = new Canvas(bitmapComplete);
                    canvas.DrawBitmap(bitmapBottom, 0, 0, null);
                    // The top image is drawn at a fixed pixel offset of (40, 20) over the bottom
                    // image. If anything throws, the error is logged and null is returned.
                    canvas.DrawBitmap(bitmapTop, 40, 20, null);
                }
            }
            catch (Exception ex)
            {
                ApplicationLog.Report(ex);
            }

            return bitmapComplete;
        }

        private Bitmap RotateBitmap(int drawableId, float degrees)
        {
            using (var bitmap = GetBitmapFromVectorDrawable(Activity, drawableId))
            {
                using (var matrix = new Matrix())
                {
                    matrix.PostRotate(degrees);

                    // Creating a bitmap with a rotation matrix gives a rotated copy, which can be
                    // larger than the source for angles that are not multiples of 90.
                    using (var scaleBitmap = Bitmap.CreateScaledBitmap(bitmap, bitmap.Width, bitmap.Height, true))
                    {
                        return Bitmap.CreateBitmap(scaleBitmap, 0, 0, scaleBitmap.Width, scaleBitmap.Height, matrix, true);
                    }
                }
            }
        }

        public void OnProviderDisabled(string provider)
        {

        }

        public void OnProviderEnabled(string provider)
        {

        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Android.Locations.Availability status, Bundle extras)
        {

        }

        #region "Google API"

        public void OnConnected(Bundle connectionHint)
        {
            // Starts location updates once connected; if the map is not ready yet,
            // RequestLocationUpdates returns and OnMapReady calls it later.
            RequestLocationUpdates();
        }

        public void OnConnectionSuspended(int cause)
        {

        }

        public void OnConnectionFailed(ConnectionResult result)
        {

        }

        public void OnLocationChanged(GoogleLocation location)
        {
            // The latest fix is stored even when not following, so centring and bearing updates
            // can use it.
            _currentLocation = location;

            if (!_follow) return;

            // don't reset bearing because we want the map heading over dragging map
            using (var cameraPosition = CameraPosition.InvokeBuilder (_map.CameraPosition).Bearing(_map.CameraPosition.Bearing).Build ())
            {
                if (_currentLocation != null)
                {
                    cameraPosition.Target = new LatLng(_currentLocation.Latitude, _currentLocation.Longitude);
                }

                // Animates to the new position over 200 ms while keeping the current bearing.
                _map.AnimateCamera (CameraUpdateFactory.NewCameraPosition (cameraPosition), 200, null);
            }
        }

        private void InitializeMap()
        {
            // The client reports back to this fragment; Connect works asynchronously and ends in
            // OnConnected or OnConnectionFailed.
            _apiClient = new GoogleApiClient.Builder(Activity)
                .AddConnectionCallbacks(this)
                .AddOnConnectionFailedListener(this)
                .AddApi(LocationServices.API)
                .Build();


            _apiClient.Connect();

            // Initialises the Maps library before bitmap descriptors are created for markers.
            MapsInitializer.Initialize(Activity);
        }

        /// <summary>
        /// Needs a ready map and a connected client, and waits for OnMapReady without a map; both
        /// update intervals are one second.
        /// </summary>
        private void RequestLocationUpdates()
        {
            if (_map == null)
            {
                return;
            }

            // Shows the map's own location dot.
            _map.MyLocationEnabled = true;

            var request = new LocationRequest();
            request.SetPriority(LocationRequest.PriorityBalancedPowerAccuracy);
            request.SetFastestInterval(1000);
            request.SetInterval(1000);

            // Fixes arrive in OnLocationChanged; OnPause removes this listener.
            LocationServices.FusedLocationApi.RequestLocationUpdates(_apiClient, request, this);
        }

        #endregion
    }
}
