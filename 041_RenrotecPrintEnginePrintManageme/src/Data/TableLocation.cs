using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Sites;
using System;
using Location = Renrotec.DAL.DTO.Configuration.Location;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// A location where guests will be sitting.
    /// </summary>
    [Serializable]
    public class TableLocation : Location
    {
        /// <summary>
        /// Creates the specified location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns></returns>
        public static TableLocation Create(Location location)
        {
            // Copies the location's fields into a new instance; later changes to the source
            // location are not reflected.
            return new TableLocation(location);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableLocation"/> class.
        /// </summary>
        public TableLocation()
            : base()
        {
        }

        /// <summary>
        /// AreaName is copied here as well so the area prints without another lookup.
        /// </summary>
        private TableLocation(Location l)
            : base()
        {
            this.LocationId = l.LocationId;
            this.Name = l.Name;
            this.Description = l.Description;
            this.TableNumber = l.TableNumber;
            this.AreaId = l.AreaId;
            this.AreaName = l.AreaName;
            this.IsActive = l.IsActive;
        }

        /// <summary>
        /// Gets or sets the area where the location is assigned to.
        /// </summary>
        /// <value>
        /// The area.
        /// </value>
        public String AreaName { get; set; }
    }
}
