/*
 * Shows every work group the server returns, sorted by name, and lets the user tap rows to add or
 * remove them from the shared CommunicationClient.Workgroups selection. Each resume subscribes the
 * handlers and reloads the list behind a progress dialog. OnStop unsubscribes them and saves the
 * Ids of the selected work groups through ApiConfiguration. The menu opens the screen for naming a
 * new work group. An offline notice is shown at most once per activity instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using FleetView.Core.Api;

namespace FleetView.Droid
{
    [Activity(
        Label = "@string/WorkingGroupSelection_Title",
        Theme = "@style/AppTheme.NoActionBar",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class WorkGroupsListActivity : AppCompatActivity
    {
        /// <summary>
        /// Holds the loaded work groups sorted by name. A row position indexes this list. It stays
        /// null until the first load succeeds.
        /// </summary>
        private List<WorkGroup> _workgroups;
        private ListView _listView;
        private WorkGroupsAdapter _adapter;
        /// <summary>
        /// Set after the first offline toast and never reset, so later outages in the same instance
        /// show no toast.
        /// </summary>
        private bool _noInternetAlertAlreadyShown = false;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            SetContentView(Resource.Layout.workgroup_list);
            var toolbar = (Android.Support.V7.Widget.Toolbar)FindViewById(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _adapter = new WorkGroupsAdapter(this, true);

            _listView = FindViewById<ListView>(Resource.Id.workGroupsListView);
            _listView.Adapter = _adapter;

            // Logs entry to this screen.
            ApplicationLog.Track("Entered workgroup list");
        }

        public override bool OnSupportNavigateUp()
        {
            Finish();

            return base.OnSupportNavigateUp();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.workgroup_create_new, menu);

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_create_workgroup:
                    // Opens the naming screen with StartActivity; no result comes back. The reload
                    // in OnResume shows any new work group on return.
                    var intent = new Android.Content.Intent(this, typeof(CreateWorkgroupNameActivity));
                    StartActivity(intent);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnResume()
        {
            // Subscribed on every resume but removed only in OnStop, so each is removed first: a
            // pause without a stop must not add a second handler.
            _listView.ItemClick -= ListView_ItemClick;
            _listView.ItemClick += ListView_ItemClick;

            var fleetViewApp = (FleetViewApplication)this.Application;
            fleetViewApp.CommunicationClient.NetworkNotReachable -= CommunicationClient_NetworkNotReachable;
            // Same remove-then-add pattern as the click handler, so the network handler is
            // attached only once.
            fleetViewApp.CommunicationClient.NetworkNotReachable += CommunicationClient_NetworkNotReachable;

            // A new dialog is shown on each resume and blocks the screen until the load finishes.
            var progressDialog = new Android.App.ProgressDialog(this);
            progressDialog.Indeterminate = true;
            progressDialog.SetCancelable(false);
            progressDialog.SetMessage(this.GetString(Resource.String.Loading));
            progressDialog.Show();

            fleetViewApp.CommunicationClient.GetWorkGroupsAsync().ContinueWith((t) =>
            {
                this.RunOnUiThread(() =>
                {
                    // A failed load keeps the previous list. A failure on the first load leaves
                    // the list empty.
                    if (t.Status == TaskStatus.RanToCompletion)
                    {
                        _workgroups = t.Result;
                        _workgroups = _workgroups.OrderBy(w => w.Name).ToList();
                        _adapter.Workgroups = _workgroups;
                        _adapter.NotifyDataSetChanged();
                    }
                });

                // Runs after the UI update has been posted, whether or not the load succeeded.
                progressDialog.Dismiss();
                progressDialog.Dispose();
                progressDialog = null;
            });

            base.OnResume();
        }

        protected override void OnStop()
        {
            // Detaches the handlers that OnResume attached.
            _listView.ItemClick -= ListView_ItemClick;

            var fleetViewApp = (FleetViewApplication)this.Application;
            fleetViewApp.CommunicationClient.NetworkNotReachable -= CommunicationClient_NetworkNotReachable;

            var apiConfig = new ApiConfiguration(this);
            // Saves the Ids of all non-null selected work groups, so the selection outlasts this
            // screen.
            apiConfig.SaveSelectedWorkingGroups(fleetViewApp.CommunicationClient.Workgroups.Where(w => w != null).Select(w => w.Id).ToList());
            apiConfig = null;

            base.OnStop();
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                var fleetViewApp = (FleetViewApplication)this.Application;
                // The tapped row is matched to the selection by Id, and a tap toggles it. Example:
                // tapping a row whose Id 5 is already selected unchecks it and removes it; tapping
                // it again checks it and adds it back.
                int index = fleetViewApp.CommunicationClient.Workgroups.Where(w => w != null).ToList().FindIndex(w => w.Id == _workgroups[e.Position].Id);

                if (index >= 0)
                {
                    _listView.SetItemChecked(e.Position, false);
                    fleetViewApp.CommunicationClient.Workgroups.RemoveAt(index);
                }
                else
                {
                    _listView.SetItemChecked(e.Position, true);
                    fleetViewApp.CommunicationClient.Workgroups.Add(_workgroups[e.Position]);
                }

                _adapter.NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                // Errors while toggling are logged, not rethrown, so a bad tap doesn't close the
                // screen.
                ApplicationLog.Report(ex);
            }
        }

        private void CommunicationClient_NetworkNotReachable(object sender, NetworkStateEventArgs e)
        {
            // Only the Offline state shows a toast. The handler may be called off the UI thread,
            // so the toast is posted to it.
            if (e.NetworkState == NetworkStates.Offline && !_noInternetAlertAlreadyShown)
            {
                RunOnUiThread(() => Toast.MakeText(this, this.GetString(Resource.String.WorkingGroupSelection_NoInternetAlert), ToastLength.Long).Show());

                _noInternetAlertAlreadyShown = true;
            }
        }
    }
}
