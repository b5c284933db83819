/*
 * First step of creating a workgroup: the user types a name, which must not be blank, then
 * CreateWorkgroupActivity is started for a result with the name in the "WorkGroupName" extra. Both
 * the menu's next item and the keyboard's Done action take this same path. When the next screen
 * reports Result.Ok, this screen finishes as well, so both screens close together. The
 * editor-action handler is attached in OnResume and detached in OnPause, so it fires only while
 * the screen is visible and is never attached twice.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;

namespace FleetView.Droid
{
  [Activity(Label = "@string/CreateWorkingGroup_CreateTitle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/AppTheme.NoActionBar")]
  public class CreateWorkgroupNameActivity : AppCompatActivity
  {
    private TextView _workGroupNameTextView;

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      SetContentView(Resource.Layout.CreateWorkgroupName);
      // This lookup needs the layout that SetContentView loaded just above; called earlier, it
      // would return null.
      _workGroupNameTextView = FindViewById<TextView>(Resource.Id.textView_CreateWorkGroupName);
      var toolbar = (Android.Support.V7.Widget.Toolbar)FindViewById(Resource.Id.toolbar);
      SetSupportActionBar(toolbar);
      SupportActionBar.SetDisplayHomeAsUpEnabled(true);
      // Keeps the display awake for as long as this screen is open.
      Window.AddFlags(WindowManagerFlags.KeepScreenOn);
      ApplicationLog.Track("Entered create workgroup");
    }

    protected override void OnResume()
    {
      base.OnResume();
      _workGroupNameTextView.EditorAction += WorkGroupNameTextView_EditorAction;
    }
    public override bool OnSupportNavigateUp()
    {
      // Back presses come here as well through OnBackPressed, so both ways out just close this
      // screen.
      Finish();
      return base.OnSupportNavigateUp();
    }

    protected override void OnPause()
    {
      base.OnPause();
      _workGroupNameTextView.EditorAction -= WorkGroupNameTextView_EditorAction;
    }

    public override bool OnCreateOptionsMenu(IMenu menu)
    {
      MenuInflater.Inflate(Resource.Menu.next_settings, menu);
      return base.OnCreateOptionsMenu(menu);
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      switch (item.ItemId)
      {
        case Resource.Id.next:
          if (string.IsNullOrWhiteSpace(_workGroupNameTextView.Text))
          {
            Toast.MakeText(this, GetString(Resource.String.login_workingGroupNameRequired), ToastLength.Short).Show();
            // Returning false leaves the user on this screen so a name can be typed; the toast
            // explains why.
            return false;
          }
          var intent = new Intent(this, typeof(CreateWorkgroupActivity));
          intent.PutExtra("WorkGroupName", _workGroupNameTextView.Text);
          // Request code 0 is never checked in OnActivityResult; only the result code matters.
          StartActivityForResult(intent, 0);
          return true;
        default:
          return base.OnOptionsItemSelected(item);
      }
    }

    protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
    {
      base.OnActivityResult(requestCode, resultCode, data);

      // Any other result, such as the user backing out of the next screen, keeps this screen open
      // so the name can still be edited.
      if (resultCode == Result.Ok)
      {
        Finish();
      }
    }

    public override void OnBackPressed()
    {
      OnSupportNavigateUp();
    }

    private void WorkGroupNameTextView_EditorAction(object sender, TextView.EditorActionEventArgs e)
    {
      // Other keyboard actions are ignored; only Done submits.
      if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
      {
        if (string.IsNullOrWhiteSpace(_workGroupNameTextView.Text))
        {
          Toast.MakeText(this, GetString(Resource.String.login_workingGroupNameRequired), ToastLength.Short).Show();
          return;
        }
        // Same check and launch as the menu's next item; change both together.
        var intent = new Intent(this, typeof(CreateWorkgroupActivity));
        intent.PutExtra("WorkGroupName", _workGroupNameTextView.Text);
        StartActivityForResult(intent, 0);
      }
    }
  }
}
