// Stand-in for Android.App, Android.Preferences and the Support libraries' app classes: what FleetView uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    {
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Application : ContextWrapper
    {
        public static Context Context => Device.Current.Application;

        public Application(IntPtr javaReference, Runtime.JniHandleOwnership transfer)
        {
        }

        public virtual void OnCreate()
        {
        }
    }

    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }

        /// <summary>
        /// In this stub the flags are only recorded; on Android, adding a window flag changes how
        /// the window behaves.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }

    public class Activity : ContextWrapper
    {
        internal View ContentView;
        internal IMenu OptionsMenu;
        internal Activity Caller;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal bool Resumed, Finishing;
        // The phone this activity runs on, also after a new Device has started.
        private readonly Device _device = Device.Current;
        private string _title;

        public Intent Intent { get; set; }
        public Application Application => Device.Current.Application;
        public Window Window { get; } = new Window();
        public FragmentManager FragmentManager { get; }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public string Title
        {
            get => _title ?? Content.Res.Resources.Text(GetType().GetCustomAttributes(typeof(ActivityAttribute), false).OfType<ActivityAttribute>().FirstOrDefault()?.Label);
            set => _title = value;
        }

        public Activity()
        {
            FragmentManager = new FragmentManager(this);
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        /// <summary>
        /// These lifecycle methods are empty in this stub, and nothing checks that an override
        /// calls them; Android throws SuperNotCalledException when an override of OnCreate,
        /// OnResume, OnPause, OnStop or OnDestroy skips the base call.
        /// </summary>
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        /// <summary>
        /// The bundle is always null in this stub; Android passes the saved state when it recreates
        /// an activity.
        /// </summary>
        internal void PerformCreate() => OnCreate(null);
        internal void PerformResume()
        {
            OnResume();
            Resumed = true;
            foreach (var f in FragmentManager.Fragments)
                f.OnResume();
            Device.Current.BuildOptionsMenu(this);
        }
        internal void PerformPause()
        {
            foreach (var f in FragmentManager.Fragments)
                f.OnPause();
            Resumed = false;
            OnPause();
        }
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
        /// <summary>
        /// The result data is always null in this stub, unlike Android, which hands over the intent
        /// the finished activity set.
        /// </summary>
        internal void PerformActivityResult(int requestCode, Result resultCode) => OnActivityResult(requestCode, resultCode, null);

        public void SetContentView(int layoutResID) => ContentView = LayoutInflater.Inflate(layoutResID, null);
        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);
        public View FindViewById(int id) => ContentView?.FindViewById(id);
        public void RunOnUiThread(Action action) => _device.RunOnUiThread(action);
        public void Finish()
        {
            Finishing = true;
            _device.Finish(this);
        }
        public void SetResult(Result resultCode) => ResultCode = resultCode;
        public void StartActivityForResult(Intent intent, int requestCode) => _device.StartActivity(intent, this, requestCode);
        public override void StartActivity(Intent intent) => _device.StartActivity(intent, this, -1);

        public void RequestPermissions(string[] permissions, int requestCode) =>
            Device.Current.RequestPermissions(permissions, results => OnRequestPermissionsResult(requestCode, permissions, results));
    }

    public class Fragment : Java.Lang.Object
    {
        internal bool HasOptionsMenu;

        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public Content.Res.Resources Resources => Activity.Resources;
        public View View { get; internal set; }

        public string GetString(int resId) => Activity.GetString(resId);
        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public void RequestPermissions(string[] permissions, int requestCode) =>
            Device.Current.RequestPermissions(permissions, results => OnRequestPermissionsResult(requestCode, permissions, results));
    }

    public class FragmentManager
    {
        private readonly Activity _activity;
        internal readonly Dictionary<int, Fragment> Added = new();

        internal FragmentManager(Activity activity) => _activity = activity;

        internal IEnumerable<Fragment> Fragments => Added.Values.ToList();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>
        /// Runs a committed transaction on the UI thread, as Android does.
        /// </summary>
        internal void Replace(int containerId, Fragment fragment)
        {
            var container = (ViewGroup)_activity.FindViewById(containerId);
            if (Added.TryGetValue(containerId, out var old))
            {
                if (_activity.Resumed)
                    old.OnPause();
                container.RemoveView(old.View);
            }
            Added[containerId] = fragment;
            fragment.Activity = _activity;
            // In this stub a fragment always gets a null bundle, and the fragment it replaces is
            // only paused and has its view removed; Android also stops and destroys a replaced
            // fragment that is not on the back stack.
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(_activity.LayoutInflater, container, null);
            if (fragment.View != null)
                container.AddView(fragment.View);
            fragment.OnViewCreated(fragment.View, null);
            if (_activity.Resumed)
            {
                fragment.OnResume();
                Device.Current.BuildOptionsMenu(_activity);
            }
        }
    }

    public class FragmentTransaction
    {
        private readonly FragmentManager _manager;
        private readonly List<(int, Fragment)> _replaced = new();

        internal FragmentTransaction(FragmentManager manager) => _manager = manager;

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            _replaced.Add((containerViewId, fragment));
            return this;
        }

        public int Commit()
        {
            // This stub always returns 0; Android returns a negative number when the transaction
            // was not added to the back stack.
            Device.Current.Post(() => _replaced.ForEach(r => _manager.Replace(r.Item1, r.Item2)));
            return 0;
        }
    }

    public enum StartCommandFlags
    {
        None = 0
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1
    }

    public abstract class Service : ContextWrapper
    {
        public Application Application => Device.Current.Application;

        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnDestroy() { }

        /// <summary>
        /// This stub ignores the id and only keeps the notification; it does not move the service
        /// to the foreground.
        /// </summary>
        public void StartForeground(int id, Notification notification) => Device.Current.Notification = notification;
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text;
    }

    public enum NotificationImportance
    {
        Default = 3
    }

    public class NotificationChannel : Java.Lang.Object
    {
        internal readonly string Id;

        /// <summary>
        /// The name and importance are dropped in this stub, and the three switches below do
        /// nothing.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance) => Id = id;

        public void EnableLights(bool lights) { }
        public void EnableVibration(bool vibration) { }
        public void SetShowBadge(bool showBadge) { }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal readonly Dictionary<string, NotificationChannel> Channels = new();

        /// <summary>
        /// In this stub a second channel with an id that is already known is ignored; Android
        /// updates the existing channel's name and description.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) => Channels.TryAdd(channel.Id, channel);
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728
    }

    public class PendingIntent : Java.Lang.Object
    {
        /// <summary>
        /// This stub keeps none of its arguments, so the pending intent opens nothing.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent();
    }

    public class Dialog : Java.Lang.Object
    {
        internal string DialogTitle, Message;
        internal readonly SortedDictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons = new();

        public void Show() => Device.Current.ShowDialog(this);
        public void Dismiss() => Device.Current.DismissDialog(this);

        internal void Press(int which)
        {
            var button = Buttons[which];
            Dismiss();
            button.Handler?.Invoke(this, new DialogClickEventArgs(which));
        }
    }

    public class AlertDialog : Dialog
    {
        public void SetMessage(string message) => Message = message;
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => Buttons[-1] = (text, handler);
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => Buttons[-2] = (text, handler);

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context)
            {
            }

            public AlertDialog Create() => new AlertDialog();
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context)
        {
        }

        public bool Indeterminate { get; set; }

        public void SetCancelable(bool flag) { }
    }
}

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs
    {
        public int Which { get; }

        public DialogClickEventArgs(int which) => Which = which;
    }
}

namespace Android.Preferences
{
    public class PreferenceManager
    {
        public string SharedPreferencesName { get; set; }

        public ISharedPreferences SharedPreferences => Content.SharedPreferences.Open(SharedPreferencesName);
    }

    /// <summary>
    /// Shows the preferences of an xml resource (EditTextPreference and CheckBoxPreference) on its
    /// shared preferences; the Device's `pref` command edits them.
    /// </summary>
    public class PreferenceFragment : App.Fragment
    {
        internal readonly List<XElement> Preferences = new();

        public PreferenceManager PreferenceManager { get; } = new PreferenceManager { SharedPreferencesName = Device.Current.PackageName + "_preferences" };

        public void AddPreferencesFromResource(int preferencesResId)
        {
            Preferences.AddRange(XDocument.Load(Content.Res.Resources.FileOf(preferencesResId, "Xml", ".xml")).Root.Elements());
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new PreferenceListView(this);

        internal static string Attr(XElement e, string name) => (string)e.Attribute(XName.Get(name, "http://schemas.android.com/apk/res/android"));

        internal void Set(string key, string value)
        {
            var preference = Preferences.FirstOrDefault(p => Attr(p, "key") == key) ?? throw new ArgumentException("no preference " + key);
            var editor = PreferenceManager.SharedPreferences.Edit();
            if (preference.Name.LocalName == "CheckBoxPreference")
                editor.PutBoolean(key, value == "true" || value == "on");
            else
                editor.PutString(key, value);
            editor.Commit();
        }

        internal IEnumerable<string> Lines()
        {
            var shared = PreferenceManager.SharedPreferences;
            foreach (var p in Preferences)
            {
                string key = Attr(p, "key"), title = Content.Res.Resources.Text(Attr(p, "title"));
                if (p.Name.LocalName == "CheckBoxPreference")
                    yield return $"pref {key}: [{(shared.GetBoolean(key, Attr(p, "defaultValue") != "false") ? "x" : " ")}] {title}";
                else
                {
                    string value = shared.GetString(key, "");
                    bool hidden = (Attr(p, "inputType") ?? "").Contains("Password");
                    yield return $"pref {key}: {title}: \"{(hidden ? new string('*', value.Length) : value)}\"";
                }
            }
        }
    }

    internal class PreferenceListView : View
    {
        internal readonly PreferenceFragment Fragment;

        internal PreferenceListView(PreferenceFragment fragment) : base(fragment.Activity) => Fragment = fragment;
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => Device.Current.CheckPermission(permission);
    }
}

namespace Android.Support.V4.App
{
    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Android.App.Notification _notification = new();

            public Builder(Context context, string channelId) { }

            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            /// <summary>
            /// In this stub the icon, ongoing flag, content intent and channel id are dropped; only
            /// the title and text reach the notification, and Build returns the same object on each
            /// call.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetOngoing(bool ongoing) => this;
            public Builder SetContentIntent(Android.App.PendingIntent intent) => this;
            public Builder SetChannelId(string channelId) => this;
            public Android.App.Notification Build() => _notification;
        }
    }
}

namespace Android.Support.V7.App
{
    public class ActionBar : Java.Lang.Object
    {
        internal bool HomeAsUp;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
    }

    public class AppCompatActivity : Android.App.Activity
    {
        public ActionBar SupportActionBar { get; private set; }

        /// <summary>
        /// This stub ignores the toolbar and makes a new action bar on each call.
        /// </summary>
        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) => SupportActionBar = new ActionBar();

        public virtual bool OnSupportNavigateUp() => false;
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, Android.Support.V4.Widget.DrawerLayout.IDrawerListener
    {
        public ActionBarDrawerToggle(Android.App.Activity activity, Android.Support.V4.Widget.DrawerLayout drawerLayout, Android.Support.V7.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
        }

        /// <summary>
        /// This does nothing in this stub; on Android it brings the drawer indicator in line with
        /// the drawer's state.
        /// </summary>
        public void SyncState() { }
    }

    public class AlertDialog : Android.App.Dialog
    {
        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _dialog = new();
            private readonly Context _context;

            public Builder(Context context) => _context = context;

            public Builder SetTitle(string title) { _dialog.DialogTitle = title; return this; }
            public Builder SetMessage(string message) { _dialog.Message = message; return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { _dialog.Buttons[-1] = (_context.GetString(textId), handler); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { _dialog.Buttons[-2] = (_context.GetString(textId), handler); return this; }
            public AlertDialog Create() => _dialog;
        }
    }
}
