using System;

namespace FleetView.Core.Udp
{
  /// <summary>
  /// One position report of the device, sent by UdpCommunicationClient
  /// </summary>
  public class UdpProfilePackage
  {
    public long IMEI { get; set; }

    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public int ProfileNumber { get; set; }

    public int ProtocolType { get; set; }

    public DateTime Timestamp { get; set; }

    public byte[] Payload { get; set; }
  }
}
