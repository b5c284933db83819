// Layout of a profile package, all numbers big-endian:
//   offset  0  8 bytes  IMEI (signed 64-bit)
//   offset  8  8 bytes  latitude (IEEE 754 double)
//   offset 16  8 bytes  longitude (IEEE 754 double)
//   offset 24  2 bytes  profile number (unsigned 16-bit)
//   offset 26  1 byte   protocol type
//   offset 27  8 bytes  timestamp, milliseconds since 1970-01-01 UTC (signed 64-bit)
//   offset 35  1 byte   payload length N
//   offset 36  N bytes  payload
using System;
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace FleetView.Core.Udp
{
  /// <summary>
  /// Sends profile packages by UDP to Url:Port
  /// </summary>
  public static class UdpCommunicationClient
  {
    public static string Url { get; set; }

    public static int Port { get; set; }

    public static async Task SendProfilePackageAsync(UdpProfilePackage package)
    {
      byte[] payload = package.Payload ?? new byte[0];
      byte[] data = new byte[36 + payload.Length];
      BinaryPrimitives.WriteInt64BigEndian(data.AsSpan(0), package.IMEI);
      BinaryPrimitives.WriteDoubleBigEndian(data.AsSpan(8), package.Latitude);
      BinaryPrimitives.WriteDoubleBigEndian(data.AsSpan(16), package.Longitude);
      BinaryPrimitives.WriteUInt16BigEndian(data.AsSpan(24), (ushort)package.ProfileNumber);
      data[26] = (byte)package.ProtocolType;
      BinaryPrimitives.WriteInt64BigEndian(data.AsSpan(27), new DateTimeOffset(package.Timestamp.ToUniversalTime()).ToUnixTimeMilliseconds());
      data[35] = (byte)payload.Length;
      payload.CopyTo(data, 36);

      using (var client = new UdpClient())
      {
        await client.SendAsync(data, data.Length, Url, Port);
      }
    }

    /// <summary>
    /// Two hex digits a byte, e.g. "0E10" gives 0x0E 0x10.
    /// </summary>
    public static byte[] HexStringToByteArray(string hex)
    {
      return Convert.FromHexString(hex);
    }
  }
}
