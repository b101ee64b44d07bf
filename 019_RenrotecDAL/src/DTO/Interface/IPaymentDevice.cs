using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Renrotec.DAL.DTO.Interface
{
  /// <summary>
  /// A payment terminal and the devices it is linked to. DeviceType is a plain int, not an enum.
  /// SupportsEMV tells callers whether EMV card flows can be offered on this terminal.
  /// </summary>
  public interface IPaymentDevice
  {
    /// <summary>
    /// Device unique identifier
    /// </summary>
    Guid PaymentDeviceId { get; set; }
    /// <summary>
    /// Name of the device
    /// </summary>
    string Name { get; set; }
    /// <summary>
    /// Indicated that Payment Device accepts EMV cards
    /// </summary>
    bool SupportsEMV { get; set; }
    /// <summary>
    /// Type of the Device
    /// </summary>
    int DeviceType { get; set; }
    /// <summary>
    /// Table Device List
    /// </summary>
    List<Device> Devices { get; set; }
  }
}
