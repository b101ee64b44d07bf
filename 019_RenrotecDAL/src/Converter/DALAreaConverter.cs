/*
 * Converts a data-layer Area into the configuration Area DTO for AutoMapper. Convert casts the
 * context's source and returns null when it is null. Otherwise it copies the text and flag fields,
 * turns the two kitchen display lookups into DTO enums by name, and passes any day-part menus to
 * the inherited CollectionCopy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Renrotec.DAL.DTO;
using log4net;

namespace Renrotec.DAL.Converter
{
	public class DALAreaConverter : DALtoDTO, ITypeConverter<Area, DTO.Configuration.Area>
	{
		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public DTO.Configuration.Area Convert(ResolutionContext context)
		{
            var dalSource = (Area)context.SourceValue;
			var dtoDestination = new DTO.Configuration.Area();

            if (dalSource == null)
            {
                Log.InfoFormat("Area source is null for {0}", context.ToString());
                return null;
            }

			dtoDestination.AreaId = dalSource.AreaId;
			dtoDestination.Name = dalSource.Name;
			dtoDestination.Description = dalSource.Description;
			dtoDestination.AgeVerificationRequired = dalSource.AgeVerificationRequired;
			dtoDestination.PreAuthRequired = dalSource.PreAuthRequired;
			dtoDestination.FinalizeOnSendToKitchen = dalSource.FinalizeOnSendToKitchen;

            DTO.KitchenDisplayMode parsedKitchenDisplayMode;
            // EnumName is matched to a DTO enum member ignoring case. A null lookup or an
            // unmatched name leaves the DTO property at its default instead of throwing.
            if (dalSource.KitchenDisplayMode != null && Enum.TryParse(dalSource.KitchenDisplayMode.EnumName, true, out parsedKitchenDisplayMode))
            {
                dtoDestination.KitchenDisplayMode = parsedKitchenDisplayMode;
            }

            DTO.KitchenDestinationDisplayMode parsedDestinationDisplayMode;
            if (dalSource.KitchenDestinationDisplayMode != null && Enum.TryParse(dalSource.KitchenDestinationDisplayMode.EnumName, true, out parsedDestinationDisplayMode))
            {
                dtoDestination.KitchenDestinationDisplayMode = parsedDestinationDisplayMode;
            }

			// The list is created only when the source has menus, so an Area with none leaves
			// AreaDayPartMenus as the DTO constructor set it.
			if (dalSource.AreaDayPartMenus.Any())
			{
				dtoDestination.AreaDayPartMenus = new List<DTO.MenuItems.AreaDayPartMenu>();
				CollectionCopy(dalSource.AreaDayPartMenus, dtoDestination.AreaDayPartMenus);
			}

			return dtoDestination;
		}
	}
}
