/*
 * Connection port kinds as explicit byte codes zero to four; SerialPort is default.
 */
namespace LedControl
{
  public enum LedPortType : byte
  {
    SerialPort = 0,
    Ethernet = 1,
    USB = 2,
    Wifi = 3,
    GPRS = 4
  }
}
