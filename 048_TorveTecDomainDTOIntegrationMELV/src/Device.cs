/*
 * A data-transfer record for a configured device: its key, configuration links, optional foreign
 * keys, one slot per COM-port peripheral type, and lists of network cards and event types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an Device entity.
	/// </summary>
	public class Device
	{
		public Device()
		{
		}
		
		[Key]
		public Guid DeviceId {get; set;}
		
		public string Name {get; set;}
		
		public string Description {get; set;}
		
		public bool Disabled {get; set;}
		
		public Guid DeviceConfigurationId {get; set;}
		
		public Guid ApplicationConfigurationId {get; set;}
		
		public Guid? ListenerTypeID {get; set;}
		
		public Guid? PrinterId {get; set;}
		
		public Guid? RegistrationId {get; set;}

		public Scale Scale {get; set;}
		public Scanner Scanner {get; set;}
		public CoinDispenser CoinDispenser {get; set;}
		public PaymentDevice PaymentDevice {get; set;}
		public CustomerDisplayDevice CustomerDisplayDevice {get; set;}
        /// <summary>
        /// Unlike the Function and Job collections, these lists are not created by the empty
        /// constructor, so they stay null until assigned.
        /// </summary>
        public List<DeviceNic> DeviceNics { get; set; }
        public List<DeviceEventType> DeviceEventTypes { get; set; }
	}

} 
