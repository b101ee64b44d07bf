/*
 * Builds the JSON configuration for the devices named in a deployment, attaching each device's
 * coin dispenser, payment device, scale and scanner when one is found at that device's own sites.
 * GetDeployDataForIds collects the requested ids and loads the matching devices with their site
 * links through the unit of work. It maps them to Renrotec DTOs with AutoMapper, fills in the
 * components and serializes the list with ObjUtils. Any failure is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO;
using MELVAVEL.Common.Infrastructure.Utils;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using MELVAVEL.DAL.Infrastructure.DataAccessors.Interfaces;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Models.Payment;
using MELVAVEL.DAL.UnitOfWork;
using RenrotecDTO = Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
	public class DeviceJSONAdapter : BaseJSONAdapter<DeviceDal, Device, RenrotecDTO.Configuration.Device>, IDeployAdapter<string>
	{
		private IMelvavelUnitOfWork _unitOfWork;

		public Guid DeploymentMetricId { get; set; }      

		public DeviceJSONAdapter(IMelvavelUnitOfWork unitOfWork)
		{
			_unitOfWork = unitOfWork;
		}

		public override string GetDeployDataForIds(Dictionary<Guid, List<Guid>> deployData)
		{
			string JSONstring = "";
			try
			{
				List<Guid> dataIds = new List<Guid>();
				foreach (var data in deployData)
				{
					dataIds.AddRange(data.Value);
				}

				// Only the dictionary's values are used, and the keys are ignored. An id listed
				// twice still yields one device, because the ids only filter. SiteDevices is
				// eager-loaded because the component lookups read it per device.
				List<Device> devices = _unitOfWork.Devices.Include(device => device.SiteDevices).Where(d => dataIds.Contains(d.DeviceId)).ToList();
				// With no matching devices the result is an empty string, not an empty JSON array.
				if (!devices.Any())
					return JSONstring;

				// Components are limited to the devices' sites; each lookup below also matches
				// the sites of its own device.
				List<Guid> siteIds = devices.SelectMany(d => d.SiteDevices).Select(sd => sd.SiteId).Distinct().ToList();
				// These stay IQueryable, so each FirstOrDefault below runs as its own query for
				// every device and component.
				IQueryable<CoinDispenser> coinDispensers = _unitOfWork.CoinDispensers.Where(s => siteIds.Contains(s.SiteId));
				IQueryable<PaymentDevice> paymentDevices = _unitOfWork.PaymentDevices.Where(s => siteIds.Contains(s.SiteId));
				IQueryable<Scale> scales = _unitOfWork.Scales.Where(s => siteIds.Contains(s.SiteId));
				IQueryable<Scanner> scanners = _unitOfWork.Scanners.Where(s => siteIds.Contains(s.SiteId));

				List<RenrotecDTO.Configuration.Device> deviceList = Mapper.Map<List<Device>, List<RenrotecDTO.Configuration.Device>>(devices.ToList());
				// deviceIndex pairs each DTO with its source entity, which assumes the mapped list
				// keeps the same order and count as devices.
				int deviceIndex = 0;
				foreach (var device in deviceList)
				{
					List<Guid> deviceSiteIds = devices[deviceIndex++].SiteDevices.Select(sd => sd.SiteId).ToList();
					if (device.CoinDispenserId.HasValue)
					{
						device.CoinDispenser = Mapper.Map<CoinDispenser, RenrotecDTO.Configuration.CoinDispenser>(coinDispensers.FirstOrDefault(p => deviceSiteIds.Contains(p.SiteId) && p.CoinDispenserId == device.CoinDispenserId.Value));
						// Clearing the id keeps the output from naming a component it doesn't
						// carry. For example, a ScaleId pointing at a scale on another site ends
						// up null.
						if (device.CoinDispenser == null)
							device.CoinDispenserId = null;
					}
					if (device.PaymentDeviceId.HasValue)
					{
						device.PaymentDevice = Mapper.Map<PaymentDevice, RenrotecDTO.Configuration.PaymentDevice>(paymentDevices.FirstOrDefault(p => deviceSiteIds.Contains(p.SiteId) && p.PaymentDeviceId == device.PaymentDeviceId.Value));
						if (device.PaymentDevice == null)
							device.PaymentDeviceId = null;
					}
					if (device.ScaleId.HasValue)
					{
						device.Scale = Mapper.Map<Scale, RenrotecDTO.Configuration.Scale>(scales.FirstOrDefault(p => deviceSiteIds.Contains(p.SiteId) && p.ScaleId == device.ScaleId.Value));
						if (device.Scale == null)
							device.ScaleId = null;
					}
					if (device.ScannerId.HasValue)
					{
						device.Scanner = Mapper.Map<Scanner, RenrotecDTO.Configuration.Scanner>(scanners.FirstOrDefault(p => deviceSiteIds.Contains(p.SiteId) && p.ScannerId == device.ScannerId.Value));
						if (device.Scanner == null)
							device.ScannerId = null;
					}
				}

				JSONstring = ObjUtils.GetJSONString(deviceList);
			}
			catch (Exception ex)
			{
				Log.ErrorFormat("Error Creating/Mapping JSON string. {0}", ex);
				// The bare throw keeps the stack trace, so callers get the exception rather than
				// an empty string.
				throw;
			}
			return JSONstring;
		}
    }
}
