/*
 * Lets the user add machines to one work group or remove them from it, choosing either from their
 * own machines or from coupled machines grouped by donor, as the ShowOwnMachines extra says.
 * OnCreate deserializes the group from the WorkGroup extra and rebuilds its MachineIds and
 * CouplingIds from its Machines. Each OnResume loads the matching list from the communication
 * client in the background and fills the adapter on the UI thread; each tap toggles the machine in
 * the group and refreshes the adapter's selection. OnPause writes the edited group back into the
 * client's Workgroups by Id, and OnStop detaches the handlers that OnResume attached.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using Android.Support.V7.App;
using FleetView.Core.Api;
using Newtonsoft.Json;
using Android.Support.V7.Widget;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Views;

namespace FleetView.Droid
{
    [Activity(
        Label = "MachinesSelectionActivity",
        Theme = "@style/AppTheme.NoActionBar",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class MachinesSelectionActivity : AppCompatActivity
    {
        private ListView _listView;
        private MachinesSelectionAdapter _adapter;
        /// <summary>
        /// Local copy that item taps edit; ListView_ItemClick keeps Machines and the id lists in
        /// step with each other.
        /// </summary>
        private WorkGroup _workGroup;
        private bool _noInternetAlertAlreadyShown;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_machines_selection);

            var toolbar = (Android.Support.V7.Widget.Toolbar)FindViewById(Resource.Id.tb_default);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            this.Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            // The WorkGroup extra carries the group as JSON.
            _workGroup = JsonConvert.DeserializeObject<WorkGroup>(Intent.GetStringExtra("WorkGroup"));
            // The id lists are rebuilt from Machines: a machine with a nonzero CouplingId counts
            // by that coupling, any other by its MachineId. E.g. one machine with CouplingId 0 and
            // one with CouplingId 7 give MachineIds holding the first machine's id and CouplingIds
            // holding 7.
            _workGroup.CouplingIds.Clear();
            _workGroup.MachineIds.Clear();

            foreach (var m in _workGroup.Machines)
            {
                if (m.CouplingId != 0)
                {
                    _workGroup.CouplingIds.Add(m.CouplingId);
                }
                else
                {
                    _workGroup.MachineIds.Add(m.MachineId);
                }
            }

            _adapter = new MachinesSelectionAdapter(this);
            // The adapter reads the selected ids from this group whenever it is notified.
            _adapter.SelectedWorkGroup = _workGroup;

            _listView = FindViewById<ListView>(Resource.Id.lv_machines);
            _listView.Adapter = _adapter;

            // The same extra picks the title here, the list loaded in OnResume and the toggle rule
            // in ListView_ItemClick.
            var isOwnMachineSelection = Intent.GetBooleanExtra("ShowOwnMachines", false);

            if (isOwnMachineSelection)
            {
                Title = GetString(Resource.String.own_machines);
            }
            else
            {
                Title = GetString(Resource.String.foreign_equipment);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Handlers are attached on every resume and detached in OnStop; detaching first keeps a
            // resume without a stop from attaching them twice.
            _listView.ItemClick -= ListView_ItemClick;
            _listView.ItemClick += ListView_ItemClick;

            ((FleetViewApplication)Application).CommunicationClient.NetworkNotReachable -= CommunicationClient_NetworkNotReachable;
            ((FleetViewApplication)Application).CommunicationClient.NetworkNotReachable += CommunicationClient_NetworkNotReachable;

            var isOwnMachineSelection = Intent.GetBooleanExtra("ShowOwnMachines", false);

            // Shown before the request and dismissed in the continuation, which runs whether the
            // request succeeded, failed or was cancelled.
            var setupMachinesProgressDialog = new ProgressDialog(this);
            setupMachinesProgressDialog.Indeterminate = true;
            setupMachinesProgressDialog.SetCancelable(true);
            setupMachinesProgressDialog.SetMessage(GetString(Resource.String.setup_machine_selection));
            setupMachinesProgressDialog.Show();

            if (isOwnMachineSelection)
            {
                ((FleetViewApplication)Application).CommunicationClient.GetAllMachinesAsync().ContinueWith(t =>
                    {
                        setupMachinesProgressDialog.Dismiss();
                        setupMachinesProgressDialog.Dispose();
                        setupMachinesProgressDialog = null;

                        RunOnUiThread(() =>
                            {
                                // A failed request leaves the list as it was.
                                if (t.Status != TaskStatus.RanToCompletion)
                                {
                                    return;
                                }
                                // With ShowDonorname false the adapter compares rows against
                                // MachineIds and shows only machine names, sorted here by name.
                                _adapter.ShowDonorname = false;
                                _adapter.Machines = t.Result.OrderBy(m => m.Name).ToList();
                                _adapter.NotifyDataSetChanged();
                            });
                    });
            }
            else
            {
                ((FleetViewApplication)Application).CommunicationClient.GetCouplingsAsync().ContinueWith(t =>
                    {
                        setupMachinesProgressDialog.Dismiss();
                        setupMachinesProgressDialog.Dispose();
                        setupMachinesProgressDialog = null;

                        RunOnUiThread(() =>
                            {
                                if (t.Status != TaskStatus.RanToCompletion)
                                {
                                    return;
                                }
                                var couplings = t.Result;

                                // Couplings are ordered by donor name and each one's machines by
                                // name, then flattened so the rows of one donor stay together;
                                // e.g. donor B with m2 and m1 and donor A with m3 give rows m3,
                                // m1, m2.
                                couplings = couplings.OrderBy(c => c.DonorName).ToList();

                                var machines = new List<Machine>();
                                foreach (var c in couplings)
                                {
                                    machines.AddRange(c.CoupledMachines.OrderBy(m => m.Name).ToList());
                                }

                                // Couplings is kept so the adapter can find each row's donor name;
                                // ShowDonorname true switches it to CouplingIds.
                                _adapter.ShowDonorname = true;
                                _adapter.Couplings = couplings;
                                _adapter.Machines = machines;
                                _adapter.NotifyDataSetChanged();
                            });
                    });
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            try
            {
                // The stored group is found by Id and replaced with the edited copy; null entries
                // are skipped.
                var index =
                    ((FleetViewApplication)Application).CommunicationClient.Workgroups.ToList().
                    FindIndex(w => w != null && w.Id == _workGroup.Id);
                if (index == -1)
                {
                    // No matching work group found
                    return;
                }

                ((FleetViewApplication)Application).CommunicationClient.Workgroups[index] = _workGroup;
            }
            catch (Exception ex)
            {
                // A failure while saving is reported rather than thrown out of OnPause.
                ApplicationLog.Report(ex);
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            _listView.ItemClick -= ListView_ItemClick;
            ((FleetViewApplication)Application).CommunicationClient.NetworkNotReachable -= CommunicationClient_NetworkNotReachable;
        }

        public override bool OnSupportNavigateUp()
        {
            // Finishing leads to OnPause, which is where the edits are written back.
            Finish();
            return base.OnSupportNavigateUp();
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The position indexes the adapter's list directly, which is the order the rows are
            // shown in.
            var selectedMachine = _adapter.Machines[e.Position];

            var isOwnMachineSelection = Intent.GetBooleanExtra("ShowOwnMachines", false);

            if (isOwnMachineSelection)
            {
                // Own-machine mode toggles by MachineId: if it is absent the machine and its id
                // are added; if present the last matching id and the first machine with that id
                // are removed.
                if (!_workGroup.MachineIds.Contains(selectedMachine.MachineId))
                {
                    _workGroup.Machines.Add(selectedMachine);
                    _workGroup.MachineIds.Add(selectedMachine.MachineId);
                }
                else
                {
                    int index = _workGroup.MachineIds.FindLastIndex(id => id == selectedMachine.MachineId);
                    if (index >= 0)
                    {
                        _workGroup.MachineIds.RemoveAt(index);
                    }
                    index = _workGroup.Machines.FindIndex(m => m.MachineId == selectedMachine.MachineId);
                    if (index >= 0)
                    {
                        _workGroup.Machines.RemoveAt(index);
                    }
                }
            }
            else
            {
                // Coupling mode toggles by the tapped machine's CouplingId; removal drops the
                // first machine with the same MachineId and the first matching coupling id, e.g.
                // tapping a machine whose CouplingId 7 is already listed removes that machine and
                // the 7.
                if (!_workGroup.CouplingIds.Contains(selectedMachine.CouplingId))
                {
                    _workGroup.Machines.Add(selectedMachine);
                    _workGroup.CouplingIds.Add(selectedMachine.CouplingId);
                }
                else
                {
                    int index = _workGroup.Machines.FindIndex(m => m.MachineId == selectedMachine.MachineId);
                    if (index >= 0)
                    {
                        _workGroup.Machines.RemoveAt(index);
                    }
                    index = _workGroup.CouplingIds.FindIndex(c => c == selectedMachine.CouplingId);
                    if (index >= 0)
                    {
                        _workGroup.CouplingIds.RemoveAt(index);
                    }
                }
            }

            // Notifying makes the adapter reload its selected ids from the group, so the tapped
            // row's highlight changes.
            _adapter.SelectedWorkGroup = _workGroup;
            _adapter.NotifyDataSetChanged();
        }

        private void CommunicationClient_NetworkNotReachable(object sender, NetworkStateEventArgs e)
        {
            // The toast is shown at most once per activity instance; the event may be raised off the
            // UI thread, so the toast is posted to it.
            if (e.NetworkState == NetworkStates.Offline && !_noInternetAlertAlreadyShown)
            {
                RunOnUiThread(() => Toast.MakeText(this, GetString(Resource.String.alert_network_not_available), ToastLength.Long).Show());
                _noInternetAlertAlreadyShown = true;
            }
        }
    }
}
