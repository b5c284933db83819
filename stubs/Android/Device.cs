// The Device plays the phone for FleetView: it starts the app, runs its one UI thread, takes one
// command a line (see ../../README.md) and prints the screen after each.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Views;
using Android.Widget;

namespace Android
{
    public class Device
    {
        public static Device Current { get; private set; }

        internal readonly Assembly AppAssembly;
        internal readonly string DataFolder, Locale, PackageName;
        internal readonly Content.Res.Resources Resources = new();
        internal readonly List<Gms.Location.ILocationListener> FusedListeners = new();
        internal Application Application;
        internal Notification Notification;
        internal Locations.Location LastLocation;
        internal bool NetworkOn = true;

        private readonly List<Activity> _activities = new();
        private readonly List<Dialog> _dialogs = new();
        private readonly List<string> _toasts = new();
        private readonly ConcurrentQueue<Action> _queue = new();
        private readonly HashSet<string> _declared, _requested = new();
        private readonly Dictionary<Type, Service> _services = new();
        private readonly Dictionary<string, object> _systemServices = new()
        {
            [Context.LocationService] = new Locations.LocationManager(),
            [Context.SensorService] = new Hardware.SensorManager(),
            [Context.NotificationService] = new NotificationManager(),
            [Context.ConnectivityService] = new Net.ConnectivityManager()
        };
        private readonly StringBuilder _errors = new();
        private int _uiThread, _startId;

        /// <summary>
        /// A phone with the app installed; dataFolder keeps its shared preferences and personal files.
        /// </summary>
        public Device(Assembly app, string dataFolder = null, string locale = "en")
        {
            AppAssembly = app;
            DataFolder = Path.GetFullPath(dataFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fleetview-device"));
            Locale = locale;
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
            PackageName = (string)manifest.Attribute("package");
            _declared = manifest.Elements("uses-permission").Select(e => LayoutInflater.Attr(e, "name")).ToHashSet();
        }

        /// <summary>
        /// Makes the Application (its OnCreate called), then starts the MainLauncher activity.
        /// </summary>
        public string Start()
        {
            Current = this;
            _uiThread = Environment.CurrentManagedThreadId;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture = new CultureInfo(Locale);
            // The app's personal folder ($HOME/Documents) lies in the data folder.
            Directory.CreateDirectory(Path.Combine(DataFolder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", DataFolder);
            SharedPreferences.CloseAll();
            Guard(() =>
            {
                var type = AppAssembly.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
                Application = (Application)Activator.CreateInstance(type, IntPtr.Zero, Runtime.JniHandleOwnership.DoNotTransfer);
                Application.OnCreate();
                var main = AppAssembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                StartActivity(new Intent(Application, main), null, -1);
            });
            Settle();
            return Screen();
        }

        /// <summary>
        /// Reads commands from standard input until `quit`, printing the screen after each.
        /// </summary>
        public static void Run(Assembly app, string[] args)
        {
            string data = null, locale = "en";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                if (args[i] == "--locale") locale = args[i + 1];
            }
            var device = new Device(app, data, locale);
            Console.WriteLine(device.Start());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                    Console.WriteLine(device.Execute(line));
            }
            Environment.Exit(0);
        }

        /// <summary>
        /// Runs one command and gives back the screen print (or the line saying what was wrong).
        /// </summary>
        public string Execute(string command)
        {
            Current = this;
            _uiThread = Environment.CurrentManagedThreadId;
            string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest(int from) => string.Join(' ', words.Skip(from));
            string error = null;
            Guard(() => error = words[0] switch
            {
                "screen" => null,
                "drawer" => Drawer(words[1]),
                "menu" => Menu(words[1]),
                "tap" => Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1),
                "row" => Row(words[1], int.Parse(words[2])),
                "type" => WithView<TextView>(words[1], v => v.Text = rest(2)),
                "done" => WithView<TextView>(words[1], v => v.PerformEditorAction(Views.InputMethods.ImeAction.Done)),
                "pref" => Pref(words[1], rest(2)),
                "dialog" => PressDialog(words[1]),
                "up" => Top is Support.V7.App.AppCompatActivity a && a.SupportActionBar?.HomeAsUp == true ? Do(() => a.OnSupportNavigateUp()) : "no Up arrow on this screen",
                "back" => Top == null ? "no activity" : Do(Top.OnBackPressed),
                "cover" => Top == null ? "no activity" : Do(() => { Top.PerformPause(); Top.PerformResume(); }),
                "location" => Location(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture),
                    float.Parse(words[3], CultureInfo.InvariantCulture), float.Parse(words[4], CultureInfo.InvariantCulture)),
                "compass" => Compass(float.Parse(words[1], CultureInfo.InvariantCulture)),
                "drag" => Drag(int.Parse(words[1])),
                "network" => Do(() => NetworkOn = words[1] == "on"),
                "wait" => Wait(double.Parse(words[1], CultureInfo.InvariantCulture)),
                _ => "unknown command: " + words[0]
            });
            Settle();
            return error ?? Screen();
        }

        private static string Do(Action action)
        {
            action();
            return null;
        }

        private void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                lock (_errors)
                    _errors.AppendLine($"FATAL EXCEPTION: {e.GetType().FullName}: {e.Message}\n{e.StackTrace}");
            }
        }

        #region UI thread
        internal void Post(Action action) => _queue.Enqueue(action);

        internal void RunOnUiThread(Action action)
        {
            if (Environment.CurrentManagedThreadId == _uiThread)
                action();
            else
                Post(action);
        }

        private bool RunQueue()
        {
            bool ran = false;
            while (_queue.TryDequeue(out var action))
            {
                ran = true;
                Guard(action);
            }
            return ran;
        }

        /// <summary>
        /// Runs the UI queue until nothing has come in for a fifth of a second.
        /// </summary>
        private void Settle()
        {
            var quiet = DateTime.UtcNow;
            while (DateTime.UtcNow - quiet < TimeSpan.FromMilliseconds(200))
            {
                if (RunQueue())
                    quiet = DateTime.UtcNow;
                Thread.Sleep(10);
            }
        }

        private string Wait(double seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                RunQueue();
                Thread.Sleep(20);
            }
            return null;
        }
        #endregion

        #region Activities, services, permissions
        private Activity Top => _activities.LastOrDefault();

        internal void StartActivity(Intent intent, Activity caller, int requestCode) => Post(() =>
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            var previous = Top;
            previous?.PerformPause();
            _activities.Add(activity);
            activity.PerformCreate();
            // One that finishes in OnCreate is never shown; the previous one comes back.
            if (activity.Finishing)
                return;
            activity.PerformResume();
            previous?.PerformStop();
        });

        internal void Finish(Activity activity) => Post(() =>
        {
            if (!_activities.Contains(activity))
                return;
            bool top = activity == Top;
            if (top && activity.Resumed)
                activity.PerformPause();
            _activities.Remove(activity);
            if (top && Top != null)
            {
                if (activity.Caller == Top && activity.RequestCode >= 0)
                    Top.PerformActivityResult(activity.RequestCode, activity.ResultCode);
                Top.PerformResume();
            }
            activity.PerformStop();
            activity.PerformDestroy();
        });

        internal void BuildOptionsMenu(Activity activity)
        {
            var menu = new Views.Menu();
            activity.OnCreateOptionsMenu(menu);
            foreach (var fragment in activity.FragmentManager.Fragments.Where(f => f.HasOptionsMenu))
                fragment.OnCreateOptionsMenu(menu, activity.MenuInflater);
            activity.OptionsMenu = menu;
        }

        internal ComponentName StartService(Intent intent)
        {
            Post(() =>
            {
                if (!_services.TryGetValue(intent.Component, out var service))
                {
                    _services[intent.Component] = service = (Service)Activator.CreateInstance(intent.Component);
                    service.OnCreate();
                }
                // One counter numbers the starts of all services here. Android keeps a separate
                // start id count for each service.
                service.OnStartCommand(intent, StartCommandFlags.None, ++_startId);
            });
            // Gives back an empty ComponentName. Android's startService returns the name of the
            // service that was started.
            return new ComponentName();
        }

        internal object SystemService(string name) => _systemServices.GetValueOrDefault(name);

        internal Permission CheckPermission(string permission) =>
            _requested.Contains(permission) && _declared.Contains(permission) ? Permission.Granted : Permission.Denied;

        /// <summary>
        /// Every permission that the manifest declares is granted as soon as it is requested, and
        /// no one is asked. On Android, dangerous permissions show a system dialog, and the user
        /// may deny them there.
        /// </summary>
        internal void RequestPermissions(string[] permissions, Action<Permission[]> answer)
        {
            _requested.UnionWith(permissions);
            Post(() => answer(permissions.Select(CheckPermission).ToArray()));
        }
        #endregion

        #region Dialogs and toasts
        internal void ShowDialog(Dialog dialog)
        {
            lock (_dialogs)
                _dialogs.Add(dialog);
        }

        internal void DismissDialog(Dialog dialog)
        {
            lock (_dialogs)
                _dialogs.Remove(dialog);
        }

        internal void ShowToast(string text)
        {
            lock (_toasts)
                _toasts.Add(text);
        }

        private string PressDialog(string button)
        {
            Dialog dialog;
            lock (_dialogs)
                dialog = _dialogs.LastOrDefault();
            if (dialog == null)
                return "no dialog open";
            int which = button == "ok" ? -1 : -2;
            if (!dialog.Buttons.ContainsKey(which))
                return "the dialog has no " + button + " button";
            dialog.Press(which);
            return null;
        }
        #endregion

        #region Touch and sensors
        private int Id(string name)
        {
            int id = Resources.GetIdentifier(name, "id", null);
            return id != 0 ? id : throw new UnknownIdException(name);
        }

        private class UnknownIdException : Exception
        {
            public UnknownIdException(string name) : base("unknown id: " + name) { }
        }

        private string Drawer(string item)
        {
            int id = Resources.GetIdentifier(item, "id", null);
            var navigation = Structure(Top?.ContentView).OfType<Support.Design.Widget.NavigationView>().FirstOrDefault();
            var menuItem = navigation?.Menu.FindItem(id);
            if (menuItem == null)
                return "no drawer item " + item;
            navigation.Select(menuItem);
            return null;
        }

        private string Menu(string item)
        {
            int id = Resources.GetIdentifier(item, "id", null);
            var menuItem = Top?.OptionsMenu?.FindItem(id);
            if (menuItem == null)
                return "no menu item " + item;
            if (!Top.OnOptionsItemSelected(menuItem))
                Top.FragmentManager.Fragments.Where(f => f.HasOptionsMenu).FirstOrDefault(f => f.OnOptionsItemSelected(menuItem));
            return null;
        }

        private string Tap(string name, int k)
        {
            int id;
            try { id = Id(name); } catch (UnknownIdException e) { return e.Message; }
            var view = Visible(Top?.ContentView).Where(v => v.Id == id).Skip(k - 1).FirstOrDefault();
            if (view == null)
                return $"no view {name} #{k} on the screen";
            view.PerformClick();
            return null;
        }

        private string Row(string list, int position)
        {
            int id;
            try { id = Id(list); } catch (UnknownIdException e) { return e.Message; }
            var view = Visible(Top?.ContentView).OfType<ListView>().FirstOrDefault(v => v.Id == id);
            if (view == null || position < 0 || position >= view.Children.Count())
                return $"no row {position} in {list}";
            view.PerformItemClick(position);
            return null;
        }

        private string WithView<T>(string name, Action<T> action) where T : View
        {
            int id;
            try { id = Id(name); } catch (UnknownIdException e) { return e.Message; }
            if (Visible(Top?.ContentView).FirstOrDefault(v => v.Id == id) is not T view)
                return $"no {typeof(T).Name} {name} on the screen";
            action(view);
            return null;
        }

        private string Pref(string key, string value)
        {
            var fragment = Top?.FragmentManager.Fragments.OfType<Preferences.PreferenceFragment>().FirstOrDefault();
            if (fragment == null || !fragment.Preferences.Any(p => Preferences.PreferenceFragment.Attr(p, "key") == key))
                return "no preference " + key + " on the screen";
            fragment.Set(key, value);
            return null;
        }

        private string Location(double latitude, double longitude, float speed, float bearing)
        {
            LastLocation = new Locations.Location
            {
                Latitude = latitude, Longitude = longitude, Speed = speed, Bearing = bearing,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            };
            foreach (var listener in ((Locations.LocationManager)SystemService(Context.LocationService)).Listeners.ToList())
                listener.OnLocationChanged(LastLocation);
            foreach (var listener in FusedListeners.ToList())
                listener.OnLocationChanged(LastLocation);
            return null;
        }

        private string Compass(float degrees)
        {
            foreach (var listener in ((Hardware.SensorManager)SystemService(Context.SensorService)).Listeners.ToList())
                listener.OnSensorChanged(new Hardware.SensorEvent { Values = new[] { degrees, 0f, 0f } });
            return null;
        }

        /// <summary>
        /// Down, the moves and Up, to the app's own view that holds the map.
        /// </summary>
        private string Drag(int moves)
        {
            var frame = Visible(Top?.ContentView).OfType<ViewGroup>()
                .FirstOrDefault(v => v.GetType().Assembly == AppAssembly && Visible(v).OfType<MapView>().Any());
            if (frame == null)
                return "no map to drag on the screen";
            frame.OnInterceptTouchEvent(new MotionEvent(MotionEventActions.Down));
            for (int i = 0; i < moves; i++)
                frame.OnInterceptTouchEvent(new MotionEvent(MotionEventActions.Move));
            frame.OnInterceptTouchEvent(new MotionEvent(MotionEventActions.Up));
            return null;
        }
        #endregion

        #region Screen
        private static IEnumerable<View> Structure(View root) =>
            root == null ? Enumerable.Empty<View>() : new[] { root }.Concat(root.AllChildren.SelectMany(Structure));

        private static IEnumerable<View> Visible(View root) =>
            root == null || root.Visibility != ViewStates.Visible ? Enumerable.Empty<View>() : new[] { root }.Concat(root.Children.SelectMany(Visible));

        private string IdName(View view) => view.Id == 0 ? null : Content.Res.Resources.NameOf(view.Id, "Id");

        /// <summary>
        /// What one view shows by itself, or null.
        /// </summary>
        private string Describe(View view)
        {
            var parts = new List<string>();
            switch (view)
            {
                case CheckBox box:
                    parts.Add($"[{(box.Checked ? "x" : " ")}] {box.Text}".TrimEnd());
                    break;
                case TextView text when text.Text.Length > 0 || text is EditText:
                    parts.Add($"\"{text.Text}\"" + (text.Enabled ? "" : " (read-only)"));
                    break;
                case ImageView image when image.Image != null:
                    parts.Add(image.Image);
                    break;
                case Webkit.WebView web when web.Page != null:
                    parts.Add("page \"" + Regex.Match(web.Page, "<title>(.*?)</title>", RegexOptions.Singleline).Groups[1].Value.Trim() + "\"");
                    break;
            }
            if (view.Background is Graphics.Color color && !color.IsTransparent)
                parts.Add("bg " + color);
            if (parts.Count == 0)
                return null;
            string id = IdName(view);
            return (id == null ? "" : id + ": ") + string.Join(" ", parts);
        }

        private void PrintView(View view, StringBuilder screen, List<MapView> maps)
        {
            if (view.Visibility != ViewStates.Visible)
                return;
            if (view is MapView map)
                maps.Add(map);
            if (view is Preferences.PreferenceListView preferences)
                foreach (string line in preferences.Fragment.Lines())
                    screen.AppendLine(line);
            if (Describe(view) is string text)
                screen.AppendLine(text);
            if (view is ListView || view is Support.V7.Widget.RecyclerView)
            {
                var rows = view.Children.ToList();
                screen.AppendLine($"list {IdName(view) ?? view.GetType().Name}: {rows.Count} rows");
                for (int i = 0; i < rows.Count; i++)
                    screen.AppendLine($"  {i}: " + string.Join(" | ", Visible(rows[i]).Select(Describe).Where(d => d != null)));
                return;
            }
            foreach (var child in view.Children)
                PrintView(child, screen, maps);
        }

        private string Screen()
        {
            var screen = new StringBuilder();
            lock (_errors)
            {
                screen.Append(_errors);
                _errors.Clear();
            }
            var top = Top;
            if (top == null)
                screen.AppendLine("no activity (the app is closed)");
            else
            {
                screen.AppendLine($"== {top.GetType().Name} \"{top.Title}\"");
                var items = (top.OptionsMenu as Views.Menu)?.Items.Select(i => Content.Res.Resources.NameOf(i.ItemId, "Id")) ?? Enumerable.Empty<string>();
                screen.AppendLine("menu: " + string.Join(" ", items));
                var maps = new List<MapView>();
                try
                {
                    if (top.ContentView != null)
                        PrintView(top.ContentView, screen, maps);
                }
                catch (Exception e)
                {
                    screen.AppendLine($"FATAL EXCEPTION: {e.GetType().FullName}: {e.Message}\n{e.StackTrace}");
                }
                foreach (var map in maps.Select(m => m.Map))
                {
                    var camera = map.CameraPosition;
                    screen.AppendLine($"map: {(map.MapType == GoogleMap.MapTypeHybrid ? "hybrid" : "normal")}, camera {camera.Target} zoom {camera.Zoom:0.#} bearing {camera.Bearing:0.#}");
                    foreach (var marker in map.Markers.ToList())
                        screen.AppendLine($"  marker \"{marker.Title}\" at {marker.Position} rotation {marker.Rotation:0.#} icon {marker.Icon?.Name}");
                }
            }
            lock (_dialogs)
                foreach (var dialog in _dialogs)
                    screen.AppendLine($"dialog: \"{dialog.DialogTitle}\" \"{dialog.Message}\" " + string.Join(" ", dialog.Buttons.Values.Select(b => $"[{b.Text}]")));
            lock (_toasts)
            {
                foreach (string toast in _toasts)
                    screen.AppendLine($"toast: \"{toast}\"");
                _toasts.Clear();
            }
            if (Notification != null)
                screen.AppendLine($"notification: \"{Notification.Title}\" \"{Notification.Text}\"");
            return screen.ToString().TrimEnd();
        }
        #endregion
    }
}
