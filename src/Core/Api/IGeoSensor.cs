namespace FleetView.Core.Api
{
  /// <summary>
  /// Position source of the device (native implementation)
  /// </summary>
  public interface IGeoSensor
  {
    /// <summary>
    /// Index 0 holds the latitude and index 1 the longitude; {0, 0} means no fix.
    /// </summary>
    double[] GetLatLong();

    /// <summary>
    /// Speed in m/s
    /// </summary>
    double GetSpeed();

    /// <summary>
    /// Heading in degrees
    /// </summary>
    double GetHeading();
  }
}
