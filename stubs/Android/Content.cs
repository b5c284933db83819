// Stand-in for Android.Content, Android.OS, Android.Content.Res and Android.Content.PM: what FleetView uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Xml.Linq;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
        }
    }

    // The framework's own resources (android.R).
    public static class Resource
    {
        public static class String
        {
            public const int Cancel = 17039360;
            public const int Ok = 17039370;
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }

    public enum BuildVersionCodes
    {
        O = 26,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// This stub fixes the level at Q; on Android it gives the API level of the running
            /// system.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified,
        Portrait
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
        string GetAttributeValue(string name);
    }

    public class DisplayMetrics
    {
        /// <summary>
        /// These are fixed values in this stub; on Android they come from the screen.
        /// </summary>
        public float Density { get; } = 2f;
        public int WidthPixels { get; } = 1080;
    }
}

namespace Android.Content.Res
{
    public enum Access
    {
        Buffer
    }

    public class AssetManager
    {
        public Stream Open(string fileName, Access access)
        {
            // Reads from an Assets folder beside the program and ignores the access mode; a
            // missing file throws .NET's FileNotFoundException here, not Java's.
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }

    /// <summary>
    /// Names and ids come from the app's own Resource class, files from the output folder's Resources/.
    /// </summary>
    public class Resources
    {
        private static readonly Dictionary<string, Dictionary<string, string>> Strings = new();

        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();

        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        private static Type Kind(string type) =>
            Device.Current.AppAssembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null)
                ?.GetNestedTypes().FirstOrDefault(t => string.Equals(t.Name, type, StringComparison.OrdinalIgnoreCase));

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // This stub ignores the package name; as on Android, an unknown name gives 0.
            return Kind(defType)?.GetField(name, BindingFlags.Public | BindingFlags.Static) is FieldInfo f ? (int)f.GetValue(null) : 0;
        }

        /// <summary>
        /// The name of a resource id of that type, or null.
        /// </summary>
        public static string NameOf(int id, string type)
        {
            return Kind(type)?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;
        }

        internal static string NameOrThrow(int id, string type)
        {
            return NameOf(id, type) ?? throw new NotFoundException($"Resource ID #0x{id:x} ({type})");
        }

        /// <summary>
        /// A file of that resource type (layout, menu, xml, drawable); a missing one throws, as on a phone.
        /// </summary>
        internal static string FileOf(int id, string type, string extension)
        {
            string path = Path.Combine(Folder, type.ToLowerInvariant(), NameOrThrow(id, type) + extension);
            return File.Exists(path) ? path : throw new NotFoundException($"Resource {type}/{Path.GetFileName(path)} not found");
        }

        public string GetString(int id)
        {
            // In this stub the framework's OK and Cancel are fixed English text, whereas Android
            // translates them into the device language.
            if (id == Android.Resource.String.Ok)
                return "OK";
            if (id == Android.Resource.String.Cancel)
                return "Cancel";
            return GetString(NameOrThrow(id, "String"));
        }

        internal static string GetString(string name)
        {
            string locale = Device.Current.Locale;
            foreach (string folder in new[] { "values-" + locale, "values" })
            {
                if (!Strings.TryGetValue(folder, out var values))
                {
                    string file = Path.Combine(Folder, folder, "strings.xml");
                    Strings[folder] = values = File.Exists(file)
                        ? XDocument.Load(file).Root.Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value.Replace("\\'", "'").Replace("\\n", "\n"))
                        : new Dictionary<string, string>();
                }
                if (values.TryGetValue(name, out string value))
                    return value;
            }
            throw new NotFoundException("String resource not found: " + name);
        }

        /// <summary>
        /// Resolves "@string/name"; other text stays as it is.
        /// </summary>
        internal static string Text(string value)
        {
            return value != null && value.StartsWith("@string/") ? GetString(value.Substring(8)) : value;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private
    }

    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000
    }

    public class Intent : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Extras = new();

        public Type Component { get; }

        public Intent(Context context, Type type)
        {
            Component = type;
        }

        /// <summary>
        /// This stub ignores the flags.
        /// </summary>
        public Intent AddFlags(ActivityFlags flags) => this;

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);

        private Intent Put(string name, object value)
        {
            Extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => Extras.TryGetValue(name, out var v) ? v as string : null;
        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
        public long GetLongExtra(string name, long defaultValue) => Extras.TryGetValue(name, out var v) && v is long l ? l : defaultValue;
    }

    public interface ISharedPreferencesOnSharedPreferenceChangeListener
    {
        void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        bool Commit();
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
        void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
        void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
    }

    /// <summary>
    /// Kept in one JSON file per name in the Device's data folder.
    /// </summary>
    internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        private static readonly Dictionary<string, SharedPreferences> Opened = new();
        private readonly string _file;
        private readonly Dictionary<string, JsonElement> _values;
        private readonly Dictionary<string, object> _pending = new();
        private readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> _listeners = new();

        private SharedPreferences(string file)
        {
            _file = file;
            _values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new();
        }

        internal static SharedPreferences Open(string name)
        {
            string file = Path.Combine(Device.Current.DataFolder, name + ".json");
            lock (Opened)
            {
                if (!Opened.TryGetValue(file, out var preferences))
                    Opened[file] = preferences = new SharedPreferences(file);
                return preferences;
            }
        }

        internal static void CloseAll()
        {
            lock (Opened)
                Opened.Clear();
        }

        public string GetString(string key, string defValue)
        {
            lock (_values)
                return _values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defValue;
        }

        public bool GetBoolean(string key, bool defValue)
        {
            lock (_values)
                return _values.TryGetValue(key, out var v) && (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) ? v.GetBoolean() : defValue;
        }

        /// <summary>
        /// Every Edit call returns this same object, so all editors share one pending set; Android
        /// gives a separate editor for each Edit call.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
        public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

        private ISharedPreferencesEditor Put(string key, object value)
        {
            lock (_values)
                _pending[key] = value;
            return this;
        }

        public bool Commit()
        {
            List<string> changed;
            lock (_values)
            {
                changed = _pending.Keys.ToList();
                foreach (var p in _pending)
                    _values[p.Key] = JsonSerializer.SerializeToElement(p.Value);
                _pending.Clear();
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                File.WriteAllText(_file, JsonSerializer.Serialize(_values));
            }
            // Listeners hear every committed key, even one put with its old value, and on the
            // committing thread; Android skips unchanged values and calls listeners on the main
            // thread.
            foreach (string key in changed)
                foreach (var listener in _listeners.ToList())
                    listener.OnSharedPreferenceChanged(this, key);
            return true;
        }

        /// <summary>
        /// A listener added twice here hears each change twice; Android keeps each listener once
        /// and holds it only weakly.
        /// </summary>
        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => _listeners.Add(listener);
        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => _listeners.Remove(listener);
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string SensorService = "sensor";
        public const string NotificationService = "notification";
        public const string ConnectivityService = "connectivity";

        public virtual Res.Resources Resources => Device.Current.Resources;

        public Res.AssetManager Assets { get; } = new Res.AssetManager();

        public string PackageName => Device.Current.PackageName;

        public virtual Context ApplicationContext => Device.Current.Application;

        public string GetString(int resId) => Resources.GetString(resId);

        /// <summary>
        /// This stub ignores the mode.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        public object GetSystemService(string name) => Device.Current.SystemService(name);

        public virtual void StartActivity(Intent intent) => Device.Current.StartActivity(intent, null, -1);

        public ComponentName StartService(Intent intent) => Device.Current.StartService(intent);

        /// <summary>
        /// In this stub this is the same as StartService; Android also requires the started service
        /// to call StartForeground soon after.
        /// </summary>
        public ComponentName StartForegroundService(Intent intent) => Device.Current.StartService(intent);
    }

    public class ComponentName : Java.Lang.Object
    {
    }

    public class ContextWrapper : Context
    {
    }
}
