// Starts FleetView on the Device stand-in; one device command a line on standard input.
// Options: --data DIR (shared preferences and personal files), --locale xx (default en).
Android.Device.Run(System.Reflection.Assembly.Load("FleetView.Droid"), args);
