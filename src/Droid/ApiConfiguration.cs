/*
 * Keeps the app's settings in one private Android SharedPreferences file and reads them back. It
 * stores the login, the machine the device is attached to as JSON, the selected working group ids
 * as a comma-joined string, and a generated device GUID. Each getter reads the key that its
 * matching Save or Create method writes, and falls back to an empty value when nothing is stored
 * yet. The service URL is fixed rather than stored.
 */
using System;
using System.Collections.Generic;
using FleetView.Core.Api;
using Android.Content;
using System.Linq;
using Newtonsoft.Json;
using Android.Preferences;

namespace FleetView.Droid
{
    public class ApiConfiguration : IApiConfiguration
    {
        private ISharedPreferences _preferences;

        public ApiConfiguration(Context context)
        {
            // All getters and savers share this one preferences file, so each Get/Save pair must
            // use the same key string or values will not round-trip.
            _preferences = context.GetSharedPreferences("com.pelrenia.cas.fleetview.preferences", FileCreationMode.Private);
        }

        public string GetUsername()
        {
            // An unset key yields an empty string rather than null.
            return _preferences.GetString("Username", String.Empty);
        }

        public string GetPassword()
        {
            return _preferences.GetString("Password", String.Empty);
        }

        public Uri GetUrl()
        {
            return new Uri("https://rest.fleet-backend.example/TSRest");
        }

        // Es wird das Maschinenobjekt zurückgegeben, an welchem das Gerät befestigt ist. Die Zuordnung
        // erfolgte im Setup.
        public Machine GetDeviceMachine()
        {
            var machineAsString = _preferences.GetString("Machine", String.Empty);
            if (!String.IsNullOrWhiteSpace(machineAsString))
            {
                // Reads the JSON that SaveDeviceMachine wrote; an empty or whitespace entry,
                // including the empty string stored for a null machine, returns null.
                return JsonConvert.DeserializeObject<Machine>(machineAsString);
            }

            return null;
        }

        public List<long> GetSelectedWorkingGroups()
        {
            var selectedWorkingGroups = new List<long>();
            var selectedWorkingGroupsString = _preferences.GetString("WorkingGroups", String.Empty);

            if (String.IsNullOrWhiteSpace(selectedWorkingGroupsString))
            {
                return selectedWorkingGroups;
            }

            // For example "3,17" becomes [3, 17]; long.Parse throws on any piece that is not a
            // whole number.
            selectedWorkingGroups = selectedWorkingGroupsString.Split(',').Select(w => long.Parse(w)).ToList();
            return selectedWorkingGroups;
        }

        public Guid GetAppDeviceId()
        {
            var deviceIdString = _preferences.GetString("AppDeviceId", String.Empty);

            if (String.IsNullOrWhiteSpace(deviceIdString))
            {
                // Guid.Empty means no id has been stored yet.
                return Guid.Empty;
            }

            return new Guid(deviceIdString);
        }

        public void SaveDeviceMachine(Machine machine)
        {
            // A null machine is stored as an empty string so that GetDeviceMachine returns null
            // afterwards.
            var machineString = String.Empty;

            if (machine != null)
            {
                machineString = JsonConvert.SerializeObject(machine);
            }
            var editor = _preferences.Edit();
            editor.PutString("Machine", machineString);
            // Commit writes synchronously before returning.
            editor.Commit();
        }

        public void SaveUsername(String username)
        {
            var editor = _preferences.Edit();
            editor.PutString("Username", username);
            editor.Commit();

        }

        public void SavePassword(String password)
        {
            var editor = _preferences.Edit();
            editor.PutString("Password", password);
            editor.Commit();
        }

        public void SaveSelectedWorkingGroups(List<long> selectedWorkingGroups)
        {
            var editor = _preferences.Edit();
            // For example [3, 17] is stored as "3,17"; an empty list stores an empty string, which
            // GetSelectedWorkingGroups reads back as an empty list.
            editor.PutString("WorkingGroups", String.Join(",", selectedWorkingGroups));
            editor.Commit();
        }

        public Guid CreateAppDeviceId()
        {
            // Every call makes a new id and overwrites any stored one.
            var deviceId = Guid.NewGuid();
            var editor = _preferences.Edit();
            editor.PutString("AppDeviceId", deviceId.ToString());
            editor.Commit();

            return deviceId;
        }
    }
}
