/*
 * Builds a draft work group with Id -1, named from the "WorkGroupName" intent extra, and keeps it
 * in the shared CommunicationClient.Workgroups list while the user picks machines. Its machines
 * are shown in two sections: own machines with CouplingId 0 and external machines with any other
 * CouplingId. Couplings load in the background for the external section. OnResume finds the draft
 * again by Id -1, or adds a new one. The create menu item sends the draft to the server. Up and
 * Back drop the draft and return Canceled.
 */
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
    /// <summary>
    /// Portrait-only screen, started with the work group name in the "WorkGroupName" extra.
    /// </summary>
    [Activity(
        Label = "@string/CreateWorkingGroup_CreateTitle",
        Theme = "@style/AppTheme.NoActionBar",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateWorkgroupActivity : AppCompatActivity
    {
        /// <summary>
        /// Own machines: CouplingId 0, sorted by name.
        /// </summary>
        private WorkGroupDetailsAdapter _adapterOwnMachines;
        /// <summary>
        /// External machines: any nonzero CouplingId, sorted by name; this adapter also receives
        /// the couplings once they load.
        /// </summary>
        private WorkGroupDetailsAdapter _adapterExternalMachines;
        private SectionedWorkGroupDetailsAdapter _sectionedAdapter;
        /// <summary>
        /// Id -1 marks the draft as not yet created on the server. The resume, navigation and
        /// create paths find it in the shared list by that id.
        /// </summary>
        private WorkGroup _workGroup;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.workgroup_details_add_machines);

            Title = this.Intent.GetStringExtra("WorkGroupName");

            // The draft goes into the shared list at once, so OnResume can find this same object
            // again by its Id.
            _workGroup = new WorkGroup();
            _workGroup.Name = this.Intent.GetStringExtra("WorkGroupName");
            _workGroup.Id = -1;
            ((FleetViewApplication)this.Application).CommunicationClient.Workgroups.Add(_workGroup);

            _adapterOwnMachines = new WorkGroupDetailsAdapter(this);
            // Example: machines with CouplingId 0, 0 and 7 give two rows here and one row in the
            // external section.
            _adapterOwnMachines.Machines = _workGroup.Machines.Where(machine => machine.CouplingId == 0).OrderBy(m => m.Name).ToList();

            _adapterExternalMachines = new WorkGroupDetailsAdapter(this);
            _adapterExternalMachines.Machines = _workGroup.Machines.Where(machine => machine.CouplingId != 0).OrderBy(m => m.Name).ToList();
            ((FleetViewApplication)this.Application).CommunicationClient.GetCouplingsAsync().ContinueWith(t => RunOnUiThread(() =>
            {
                // A failed load leaves the couplings empty; the adapter is only touched on the UI
                // thread.
                if (t.Status == TaskStatus.RanToCompletion)
                {
                    _adapterExternalMachines.Couplings = t.Result;
                    _adapterExternalMachines.NotifyDataSetChanged();
                }
            }));

            // Sections appear in the order they are added: own machines first, then external
            // machines.
            _sectionedAdapter = new SectionedWorkGroupDetailsAdapter(this, true);
            _sectionedAdapter.WorkGroup = _workGroup;
            _sectionedAdapter.AddSection(this.GetString(Resource.String.FleetCouplingList_Title), _adapterOwnMachines);
            _sectionedAdapter.AddSection(this.GetString(Resource.String.CouplerList_Title), _adapterExternalMachines);

            var listview = FindViewById<ListView>(Resource.Id.workGroupDetailsListView);
            listview.Adapter = _sectionedAdapter;

            Android.Support.V7.Widget.Toolbar toolbar = (Android.Support.V7.Widget.Toolbar)FindViewById(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Keeps the screen awake while this activity is in front.
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
        }

        protected override void OnResume()
        {
            base.OnResume();

            RunOnUiThread(() =>
            {
                try
                {
                    // Null entries are skipped, and the first Id -1 entry is used. If there is
                    // none, a new empty draft with the intent's name is added, so the lists below
                    // always have a work group to show.
                    _workGroup = ((FleetViewApplication)this.Application).CommunicationClient.Workgroups.Where(w => w != null).FirstOrDefault(w => w.Id == -1);

                    if (_workGroup == null)
                    {
                        _workGroup = new WorkGroup();
                        _workGroup.Name = this.Intent.GetStringExtra("WorkGroupName");
                        _workGroup.Id = -1;
                        ((FleetViewApplication)this.Application).CommunicationClient.Workgroups.Add(_workGroup);
                    }

                    // Both sections are rebuilt from the draft that was found. This picks up
                    // machines added to it while the activity was in the background.
                    _adapterOwnMachines.Machines = _workGroup.Machines.Where(machine => machine.CouplingId == 0).OrderBy(m => m.Name).ToList();
                    _adapterOwnMachines.NotifyDataSetChanged();

                    _adapterExternalMachines.Machines = _workGroup.Machines.Where(machine => machine.CouplingId != 0).OrderBy(m => m.Name).ToList();
                    _adapterExternalMachines.NotifyDataSetChanged();

                    _sectionedAdapter.WorkGroup = _workGroup;
                    _sectionedAdapter.NotifyDataSetChanged();
                }
                catch (System.Exception ex)
                {
                    // Errors are logged and swallowed, so the screen stays open with its previous
                    // lists.
                    ApplicationLog.Report(ex);
                }
            });
        }

        public override bool OnSupportNavigateUp()
        {
            // Only the last Id -1 entry is removed; any earlier one stays in the list.
            int index = ((FleetViewApplication)this.Application).CommunicationClient.Workgroups.FindLastIndex(w => w.Id == -1);

            if (index >= 0)
            {
                ((FleetViewApplication)this.Application).CommunicationClient.Workgroups.RemoveAt(index);
            }

            // Canceled tells the caller that no work group was created.
            SetResult(Result.Canceled);
            Finish();

            return base.OnSupportNavigateUp();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.workgroup_create, menu);

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            ProgressDialog progressDialog;

            switch (item.ItemId)
            {
                case Resource.Id.create_workingGroup_menu_create:
                    // At least one machine id or coupling id is needed. Returning false keeps the
                    // screen and the draft as they are.
                    if (!_workGroup.MachineIds.Any() && !_workGroup.CouplingIds.Any())
                    {
                        Toast.MakeText(this, GetString(Resource.String.CreateWorkingGroup_CreationMissingMachines), ToastLength.Short).Show();

                        return false;
                    }

                    // The dialog can't be cancelled, so the user can't act while the request is
                    // pending.
                    progressDialog = new ProgressDialog(this);
                    progressDialog.Indeterminate = true;
                    progressDialog.SetCancelable(false);
                    progressDialog.SetMessage(this.GetString(Resource.String.CreateWorkingGroup_Creation));
                    progressDialog.Show();

                    int index = ((FleetViewApplication)this.Application).CommunicationClient.Workgroups.Where(w => w != null).ToList().FindLastIndex(w => w.Id == -1);

                    // The draft is removed before the request and put back if the create fails, so
                    // a resume still finds it.
                    if (index >= 0)
                    {
                        ((FleetViewApplication)this.Application).CommunicationClient.Workgroups.RemoveAt(index);
                    }

                    ((FleetViewApplication)this.Application).CommunicationClient.CreateWorkingGroupAsync(_workGroup)
                        .ContinueWith((t) =>
                        {
                            // The dialog closes whatever the outcome. True reports Ok and closes
                            // the screen. False puts the draft back and shows an error, and the
                            // user can try again.
                            progressDialog.Dismiss();
                            progressDialog.Dispose();
                            progressDialog = null;

                            if (t.Result)
                            {
                                SetResult(Result.Ok);
                                Finish();
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    ((FleetViewApplication)this.Application).CommunicationClient.Workgroups.Add(_workGroup);
                                    Toast.MakeText(this, GetString(Resource.String.CreateWorkingGroup_CreationError), ToastLength.Short).Show();
                                });
                            }
                        });
                    // The create item counts as handled at once; the outcome arrives later in the
                    // continuation.
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // Back does the same as Up: it drops the draft and reports Canceled.
            OnSupportNavigateUp();
        }
    }
}
