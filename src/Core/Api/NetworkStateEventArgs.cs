using System;

namespace FleetView.Core.Api
{
  /// <summary>
  /// Network State Event Arguments passed around by the Event Handler
  /// based upon a Network State Change
  /// </summary>
  public class NetworkStateEventArgs : EventArgs
  {
    public NetworkStates NetworkState { get; private set; }

    /// <summary>
    /// Only the one-argument constructor sets this; the other leaves it false and NetworkState at
    /// its default.
    /// </summary>
    public bool RequestRunInTimeout { get; private set; }

    //This property will indidcated that we should display a popup
    //It is set this way due to the fact that we have a startup and shutdown of the
    //network monitoring system and there could be a spot where a device is in an offline state
    //when the client is created and shuts down right away. This would have the appearance of
    //the "Offline" pop up saying "Hello" and immediately going away which is an odd user experience
    public bool DisplayPopUp { get; set; }

    /// <summary>
    /// Used for a state change; RequestRunInTimeout stays false.
    /// </summary>
    public NetworkStateEventArgs(NetworkStates networkState, bool displayPopUp)
    {
      NetworkState = networkState;
      DisplayPopUp = displayPopUp;
    }

    /// <summary>
    /// Used for a timeout notice; NetworkState keeps its default value and DisplayPopUp stays
    /// false.
    /// </summary>
    public NetworkStateEventArgs(bool requestRunInTimeOut)
    {
      RequestRunInTimeout = requestRunInTimeOut;
    }
  }
}
