using Android.App;
using Android.Content;
using Android.OS;
using System;
using System.Timers;
using Application = Android.App.Application;

namespace FleetView.Droid
{
  [Service]
  public class SendUDPService : Service
  {
    //The Android Service is necessary to handle Periodic communication to our API even when the App is not in the foreground
    //https://developer.xamarin.com/guides/android/application_fundamentals/services/part_1_-_service_basics/
    const int ServiceRunningNotifID = 9000;

    private Timer _timer;

    public override void OnCreate()
    {
      base.OnCreate();
    }

    //Starts the service under StartCommandResult.Sticky
    //Timer is already running, don't do anything
    //Start a 4 second timer running.
    public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
    {
      Notification notif = new NotificationHelper().GetNotification();
      // Foreground start with an ongoing notification keeps the service alive while the app is in
      // the background.
      StartForeground(ServiceRunningNotifID, notif);

      // Repeated start commands reuse the existing timer, so only one heartbeat runs per service
      // instance.
      if (_timer == null)
      {
        // Interval in milliseconds, so 4000 sends one packet every 4 seconds.
        _timer = new Timer(4000);
        _timer.AutoReset = true;
        _timer.Elapsed += Timer_Elapsed;
        _timer.Start();
      }

      // Sticky asks the system to restart the service after it is killed.
      return StartCommandResult.Sticky;
    }

    public override IBinder OnBind(Intent intent)
    {
      //This method must be overrun but we can return null if we don't want to allow binding
      return null;
    }

    public override void OnDestroy()
    {
      // The heartbeat ends with the service.
      _timer?.Dispose();
      _timer = null;
      base.OnDestroy();
    }

    //Heartbeat timer
    private async void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
      //Package to transmit every 4 seconds using Timer
      await ((FleetViewApplication)Application).CommunicationClient.SendUdpPackage();
    }
  }
}
