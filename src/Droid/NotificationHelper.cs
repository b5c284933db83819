/*
 * Builds the ongoing notification shown by the foreground service; tapping it brings MainActivity
 * forward. On Android 8.0 and later it also registers a notification channel with the same ID,
 * which those versions require before the notification can be shown.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;

using System;
using System.Text;

namespace FleetView.Droid
{
  class NotificationHelper
  {
    public Notification GetNotification()
    {
      // The builder and the channel must share this ID, or the notification is not linked to its
      // channel.
      var channelId = "9001";
      var context = Application.Context;
      var notifIntent = new Intent(context, typeof(MainActivity));
      // SingleTop reuses a MainActivity already at the top of the stack instead of starting
      // another one.
      notifIntent.AddFlags(ActivityFlags.SingleTop);
      // UpdateCurrent makes a matching pending intent with request code 0 take this intent's
      // extras.
      var pendingIntent = PendingIntent.GetActivity(context, 0, notifIntent, PendingIntentFlags.UpdateCurrent);

      //https://developer.xamarin.com/guides/cross-platform/application_fundamentals/notifications/local_notifications/
      NotificationCompat.Builder notifBuilder = new NotificationCompat.Builder(context, channelId)
        .SetContentTitle(context.GetString(Resource.String.createWorkgroup_notificationTitle))
        .SetContentText(context.GetString(Resource.String.createWorkgroup_notificationBody))
        .SetSmallIcon(Resource.Drawable.FVLogo)
        .SetOngoing(true)
        .SetContentIntent(pendingIntent);

      // Channels exist only from Android 8.0, so older versions skip this block entirely.
      if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
      {
        NotificationChannel notificationChannel = new NotificationChannel(channelId, context.GetString(Resource.String.notificationBackgroundService_text), NotificationImportance.Default);
        notificationChannel.EnableLights(true);
        notificationChannel.EnableVibration(false);
        notificationChannel.SetShowBadge(false);
        var notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
        // If no manager is returned, the channel ID is never set on the builder.
        if (notificationManager != null)
        {
          notifBuilder.SetChannelId(channelId);
          // Calling this again with the same ID does not create a second channel.
          notificationManager.CreateNotificationChannel(notificationChannel);
        }
      }
      return notifBuilder.Build();
    }
  }
}
