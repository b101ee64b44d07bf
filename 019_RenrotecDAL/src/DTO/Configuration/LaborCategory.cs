using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    /// <summary>
    /// Labor Categories are used to group breaks by related categories. We want to treat breaks the same as other labor hours, so we will need to make
    /// a step from there.
    /// </summary>
    [DataContract]
    public class LaborCategory
    {
        /// <summary>
        /// Groups breaks by category.
        /// </summary>
        [DataMember]
        public Guid LaborCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
