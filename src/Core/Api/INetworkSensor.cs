namespace FleetView.Core.Api
{
  /// <summary>
  /// Network status of the device (native implementation)
  /// </summary>
  public interface INetworkSensor
  {
    bool NetworkConnected();
  }
}
