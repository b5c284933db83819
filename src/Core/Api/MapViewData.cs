/*
 * Plain mutable holder for a map camera: center, span deltas, heading, and integer-coded map and
 * tracking modes.
 */
namespace FleetView.Core.Api
{
  public class MapViewData
  {
    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public double LatitudeDelta { get; set; }

    public double LongitudeDelta { get; set; }

    public double Heading { get; set; }

    public int MapType { get; set; }

    public int TrackingMode { get; set; }
  }
}
