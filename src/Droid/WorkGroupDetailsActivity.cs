/*
 * Shows one work group's name and its machines, split into own and borrowed sections, and saves
 * edits when the user leaves with Up. OnCreate takes the group from the client's cached
 * Workgroups, builds two machine adapters inside a sectioned adapter and loads couplings in the
 * background for donor names. The first OnResume refreshes the group from the server; later
 * resumes, such as returning from machine selection, reload it from the cache. OnPause, only after
 * Up, checks name and machines, writes the group into the cache and sends it to the server,
 * restoring the old name if the update fails. Admins also get a delete action.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Support.V7.App;
using Android.Content.PM;
using FleetView.Core.Api;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Util;
using Newtonsoft.Json;

namespace FleetView.Droid
{
    [Activity(Label = "-", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/AppTheme.NoActionBar")]

    public class WorkGroupDetailsActivity : AppCompatActivity
    {
        /// <summary>
        /// True only until the first OnPause; OnResume uses it to choose a server refresh over a
        /// reload from the cache.
        /// </summary>
        private bool _comeFromParent = true;
        private SectionedWorkGroupDetailsAdapter _sectionedAdapter;
        private WorkGroupDetailsAdapter _adapterOwnMachines;
        private WorkGroupDetailsAdapter _adapterExternalMachines;
        /// <summary>
        /// The group being shown and edited; refresh and reload replace it, so the sectioned
        /// adapter is handed each new instance.
        /// </summary>
        private WorkGroup _workGroup;
        private ListView _listView;
        private EditText _workGroupName;
        /// <summary>
        /// Set only by Up navigation; OnPause saves the group only when it is true.
        /// </summary>
        private bool _isMovingToParent;
        private bool _noInternetAlertAlreadyShown = false;
        /// <summary>
        /// True only when the group's admin licence id equals the signed-in user's id; it gates the
        /// editable name, the header edit buttons and the delete menu.
        /// </summary>
        private bool _isAdmin;
        /// <summary>
        /// Set after a successful delete so OnPause does not save the removed group.
        /// </summary>
        private bool _isDeleting;
        /// <summary>
        /// Kept so OnResume and OnPause can find the group again in the cached list.
        /// </summary>
        private long _workGroupId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_workGroupDetails);
            var toolbar = (Android.Support.V7.Widget.Toolbar)FindViewById(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            // The extra defaults to -1 when it is absent, so no group matches; the screen then
            // closes, as it does for a group that is no longer held (e.g. deleted meanwhile).
            _workGroupId = Intent.GetLongExtra("WorkGroupId", -1);
            _workGroup = ((FleetViewApplication)Application).CommunicationClient.Workgroups.FirstOrDefault(w => w.Id.Equals(_workGroupId));
            if (_workGroup == null)
            {
                Finish();
                return;
            }

            // Borrowed machines carry a non-zero CouplingId and are tracked by that id; own
            // machines are tracked by MachineId. The id lists are rebuilt, so opening the group
            // again adds no duplicates.
            _workGroup.CouplingIds.Clear();
            _workGroup.MachineIds.Clear();
            foreach (var machine in _workGroup.Machines)
            {
                if (machine.CouplingId != 0)
                {
                    _workGroup.CouplingIds.Add(machine.CouplingId);
                }
                else
                {
                    _workGroup.MachineIds.Add(machine.MachineId);
                }
            }

            _listView = FindViewById<ListView>(Resource.Id.list_view);

            // Inflated with the list as parent for its layout params but not attached;
            // AddHeaderView adds it below.
            var headerView = (ViewGroup)LayoutInflater.Inflate(Resource.Layout.workGroupDetails_header, _listView, false);
            _workGroupName = headerView.FindViewById<EditText>(Resource.Id.workGroupName);

            _workGroupName.Text = _workGroup.Name;
            Title = _workGroup.Name;

            _isAdmin = false;
            if (_workGroup.AdminLicenceId.HasValue)
            {
                if (_workGroup.AdminLicenceId.Value.Equals(((FleetViewApplication)Application).CommunicationClient.UserInfo.Id))
                {
                    // Only the admin gets an editable name field; for others it stays as the
                    // layout defines it.
                    _workGroupName.Enabled = true;
                    _workGroupName.Focusable = true;
                    _workGroupName.FocusableInTouchMode = true;
                    _isAdmin = true;
                }
            }

            // Each adapter gets its own filtered, name-sorted list, so any placeholder row the
            // adapter's NotifyDataSetChanged adds stays out of _workGroup.Machines.
            _adapterOwnMachines = new WorkGroupDetailsAdapter(this);
            _adapterOwnMachines.Machines = _workGroup.Machines.Where(machine => machine.CouplingId == 0)
                                                              .OrderBy(m => m.Name)
                                                              .ToList();

            _adapterExternalMachines = new WorkGroupDetailsAdapter(this);
            _adapterExternalMachines.Machines = _workGroup.Machines.Where(machine => machine.CouplingId != 0)
                                                                   .OrderBy(m => m.Name)
                                                                   .ToList();
            ((FleetViewApplication)Application).CommunicationClient.GetCouplingsAsync().ContinueWith(t => RunOnUiThread(() =>
            {
                // Couplings supply the lending party's name for each borrowed machine, so the list
                // redraws on the UI thread once they arrive; a failed load leaves them empty.
                if (t.Status == TaskStatus.RanToCompletion)
                {
                    _adapterExternalMachines.Couplings = t.Result;
                    _adapterExternalMachines.NotifyDataSetChanged();
                }
            }));

            // Own machines are added first: the header edit button treats the first caption as the
            // own-machines section, so this order matters.
            _sectionedAdapter = new SectionedWorkGroupDetailsAdapter(this, _isAdmin);
            _sectionedAdapter.AddSection(GetString(Resource.String.workGroupDetails_ownMachines), _adapterOwnMachines);
            _sectionedAdapter.AddSection(GetString(Resource.String.workGroupDetails_externalMachines), _adapterExternalMachines);
            _sectionedAdapter.WorkGroup = _workGroup;
            _listView.Adapter = _sectionedAdapter;
            // Added as a non-selectable list header above the sections, carrying the name field.
            _listView.AddHeaderView(headerView, null, false);

            ApplicationLog.Track("Entered workgroup details");
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Detached first, so resuming again after another screen adds no second handler.
            ((FleetViewApplication)Application).CommunicationClient.NetworkNotReachable -= CommunicationClient_NetworkNotReachable;
            ((FleetViewApplication)Application).CommunicationClient.NetworkNotReachable += CommunicationClient_NetworkNotReachable;

            // On the first resume after creation the group is fetched from the server; after any
            // pause the cached list is read instead.
            if (_comeFromParent)
            {
                ((FleetViewApplication)Application).CommunicationClient.GetWorkGroupsAsync().ContinueWith(t =>
                {
                    // A failed, faulted or cancelled fetch leaves the screen showing the cached
                    // group.
                    if (t.Status != TaskStatus.RanToCompletion)
                    {
                        return;
                    }

                    // If the server list no longer holds this group, the current one stays on
                    // screen.
                    var updatedWorkGroup = t.Result.SingleOrDefault(w => w.Id == _workGroup.Id);
                    if (updatedWorkGroup == null)
                    {
                        return;
                    }

                    // remove deleted machines and couplings from workgroup
                    _workGroup = updatedWorkGroup;
                    // Id lists are rebuilt from the fresh machines: own machines by MachineId,
                    // borrowed ones by CouplingId.
                    _workGroup.MachineIds = _workGroup.Machines.Where(machine => machine.CouplingId == 0)
                                                               .Select(machine => machine.MachineId)
                                                               .ToList();
                    _workGroup.CouplingIds = _workGroup.Machines.Where(machine => machine.CouplingId != 0)
                                                                .Select(machine => machine.CouplingId)
                                                                .ToList();

                    // The continuation runs off the UI thread, so every view and adapter change is
                    // posted back to it.
                    RunOnUiThread(delegate
                    {
                        _workGroupName.Text = _workGroup.Name;
                        Title = _workGroup.Name;

                        _adapterOwnMachines.Machines = _workGroup.Machines.Where(machine => machine.CouplingId == 0)
                                                                          .OrderBy(m => m.Name)
                                                                          .ToList();
                        _adapterOwnMachines.NotifyDataSetChanged();

                        _adapterExternalMachines.Machines = _workGroup.Machines.Where(machine => machine.CouplingId != 0)
                                                                           .OrderBy(m => m.Name)
                                                                           .ToList();
                        _adapterExternalMachines.NotifyDataSetChanged();

                        _sectionedAdapter.WorkGroup = _workGroup;
                        _sectionedAdapter.NotifyDataSetChanged();
                    });
                });
            }
            else
            {
                // Returning from another screen reloads the group from the cache; if it is gone,
                // the screen closes.
                _workGroup = ((FleetViewApplication)Application).CommunicationClient.Workgroups.FirstOrDefault(w => w.Id.Equals(_workGroupId));
                if (_workGroup == null)
                {
                    Finish();
                    return;
                }
                _adapterOwnMachines.Machines = _workGroup.Machines.Where(machine => machine.CouplingId == 0)
                                                                  .OrderBy(m => m.Name)
                                                                  .ToList();
                _adapterOwnMachines.NotifyDataSetChanged();
                _adapterExternalMachines.Machines = _workGroup.Machines.Where(machine => machine.CouplingId != 0)
                                                                       .OrderBy(m => m.Name)
                                                                       .ToList();
                _adapterExternalMachines.NotifyDataSetChanged();
                _sectionedAdapter.WorkGroup = _workGroup;
                _sectionedAdapter.NotifyDataSetChanged();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Any pause, even one that saves nothing, makes the next resume read from the cache.
            _comeFromParent = false;

            // Only leaving by Up saves; Back, another screen on top or a finish after deleting all
            // return here.
            if (!_isMovingToParent)
            {
                return;
            }

            // A group whose admin id is not the user's is closed without saving; one with no admin
            // id goes on to the checks below.
            if (_workGroup.AdminLicenceId.HasValue)
            {
                if (!_workGroup.AdminLicenceId.Value.Equals(((FleetViewApplication)Application).CommunicationClient.UserInfo.Id))
                {
                    Finish();
                    return;
                }
            }

            // After a delete the group is gone from the cache, so saving is skipped and the
            // handler detached.
            if (_isDeleting)
            {
                ((FleetViewApplication)Application).CommunicationClient.NetworkNotReachable -= CommunicationClient_NetworkNotReachable;
                return;
            }

            // workgroup name required
            if (string.IsNullOrWhiteSpace(_workGroupName.Text))
            {
                // The activity is already finishing after Up, so the toast is all that happens and
                // the edits are not saved.
                Toast.MakeText(this, GetString(Resource.String.workgroupDetails_notValid), ToastLength.Short).Show();
                return;
            }

            // at least machines required
            if (_workGroup.Machines.Count <= 0)
            {
                // Counts only the group's own list; the adapters' placeholder rows live in their
                // separate lists and do not count here.
                Toast.MakeText(this, GetString(Resource.String.workgroupDetails_machinesNotValid), ToastLength.Short).Show();
                return;
            }

            // When both id lists are empty they are rebuilt from Machines as in OnCreate, so the
            // update carries ids for every machine.
            if ((_workGroup.MachineIds.Count == 0) && (_workGroup.CouplingIds.Count == 0))
            {
                _workGroup.MachineIds = _workGroup.Machines.Where(machine => machine.CouplingId == 0)
                                                           .Select(machine => machine.MachineId)
                                                           .ToList();
                _workGroup.CouplingIds = _workGroup.Machines.Where(machine => machine.CouplingId != 0)
                                                            .Select(machine => machine.CouplingId)
                                                            .ToList();
            }

            // temporarily store previous workgroup name in case update fails
            string workgroupNameBeforeEditting = _workGroup.Name;
            _workGroup.Name = _workGroupName.Text;

            // update local data
            int index = ((FleetViewApplication)Application).CommunicationClient.Workgroups.FindIndex(w => w.Id.Equals(_workGroupId));
            ((FleetViewApplication)Application).CommunicationClient.Workgroups[index] = _workGroup;

            // update backend
            ((FleetViewApplication)Application).CommunicationClient.UpdateWorkingGroupAsync(_workGroup).ContinueWith(t =>
            {
                // reset workgroup name when update fails
                if (!t.Result)
                {
                    // On failure the old name goes back into both this instance and the cached
                    // entry at the same index, which were assigned the same object above.
                    RunOnUiThread(delegate
                    {
                        _workGroup.Name = workgroupNameBeforeEditting;
                        ((FleetViewApplication)Application).CommunicationClient.Workgroups[index].Name = workgroupNameBeforeEditting;
                        Toast.MakeText(this, GetString(Resource.String.workGroupDetails_errorSave), ToastLength.Short).Show();
                    });
                }
            });

            ((FleetViewApplication)Application).CommunicationClient.NetworkNotReachable -= CommunicationClient_NetworkNotReachable;
        }

        protected override void OnDestroy()
        {
            // OnPause detaches only when leaving by Up to save; every other way out (Back, a delete,
            // a non-admin leaving, a missing name or machine) detaches here.
            ((FleetViewApplication)Application).CommunicationClient.NetworkNotReachable -= CommunicationClient_NetworkNotReachable;
            base.OnDestroy();
        }

        public override bool OnSupportNavigateUp()
        {
            // The flag must be set before Finish, since OnPause, which runs as the activity
            // finishes, reads it to decide on saving.
            _isMovingToParent = true;
            Finish();
            return base.OnSupportNavigateUp();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Only admins get the menu, and with it the delete action.
            if (_isAdmin)
            {
                MenuInflater.Inflate(Resource.Menu.menu_workgroup, menu);
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // delete menu item
                case Resource.Id.action_delete_workGroup:
                    Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this);
                    alert.SetTitle(GetString(Resource.String.workGroupDetails_delete));
                    alert.SetMessage(GetString(Resource.String.workGroupDetails_confirmDelete));
                    alert.SetPositiveButton(Android.Resource.String.Ok, (senderAlert, args) =>
                    {
                        // Cancelable, so the user can dismiss the spinner while the delete still
                        // runs.
                        ProgressDialog progressDialog = new ProgressDialog(this);
                        progressDialog.Indeterminate = true;
                        progressDialog.SetCancelable(true);
                        progressDialog.SetMessage(GetString(Resource.String.workGroupDetails_delete));
                        progressDialog.Show();
                        ((FleetViewApplication)Application).CommunicationClient.DeleteWorkingGroupAsync(_workGroup.Id).ContinueWith(t =>
                        {
                            progressDialog.Dismiss();
                            progressDialog.Dispose();
                            progressDialog = null;

                            if (t.Result)
                            {
                                // On success the group is also removed from the cached list.
                                var index = ((FleetViewApplication)Application).CommunicationClient.Workgroups.FindIndex(w => w.Id == _workGroup.Id);
                                ((FleetViewApplication)Application).CommunicationClient.Workgroups.RemoveAt(index);
                                // Set before Finish so the later OnPause skips saving the deleted
                                // group.
                                _isDeleting = true;
                                Finish();
                            }
                            else
                            {
                                RunOnUiThread(delegate
                                {
                                    Toast.MakeText(this, GetString(Resource.String.workGroupDetails_errorSave), ToastLength.Long).Show();
                                });
                            }
                        });
                    });
                    // Cancel needs no action; the dialog just closes.
                    alert.SetNegativeButton(Android.Resource.String.Cancel, (senderAlert, args) =>
                    {
                    });

                    Dialog dialog = alert.Create();
                    dialog.Show();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        //check if the network is offline
        private void CommunicationClient_NetworkNotReachable(object sender, NetworkStateEventArgs e)
        {
            // At most one offline toast is shown per activity instance; the event may be raised off
            // the UI thread, so the toast is posted to it.
            if (e.NetworkState == NetworkStates.Offline && !_noInternetAlertAlreadyShown)
            {
                RunOnUiThread(() => Toast.MakeText(this, GetString(Resource.String.timeout_main), ToastLength.Long).Show());
                _noInternetAlertAlreadyShown = true;
            }
        }
    }
}
