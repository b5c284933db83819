/*
 * Two connection states, online or offline, with no third value.
 */
namespace FleetView.Core.Api
{
  public enum NetworkStates
  {
    Online,
    Offline
  }
}
