/*
 * Declares access to the app settings: server address, login, app device id, and reading and
 * saving the selected working group ids.
 */
using System;
using System.Collections.Generic;

namespace FleetView.Core.Api
{
  /// <summary>
  /// Settings of the app (native implementation)
  /// </summary>
  public interface IApiConfiguration
  {
    Uri GetUrl();

    string GetUsername();

    string GetPassword();

    Guid GetAppDeviceId();

    Guid CreateAppDeviceId();

    List<long> GetSelectedWorkingGroups();

    void SaveSelectedWorkingGroups(List<long> selectedWorkingGroups);
  }
}
