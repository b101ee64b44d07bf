/*
 * Summarizes a program available to an order. It is either built empty for deserialization or
 * copied from a configuration Program; when copied, it also looks up the program's qualifying
 * combo menu item.
 */
using Renrotec.DAL.DTO.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [DataContract]
    public class AvailableProgram
    {
        public AvailableProgram() {
            QualifyingOrderItemIds = new List<Guid>();
        }
        /// <summary>
        /// The program must not be null, because its members are read directly.
        /// QualifyingOrderItemIds starts empty and QualifyingCombo is left null.
        /// </summary>
        public AvailableProgram(Program program)
        {
            ProgramId = program.ProgramId;
            Name = program.Name;
            HasCombo = program.HasCombo;

            QualifyingOrderItemIds = new List<Guid>();
            // The null-conditional chain leaves QualifyingComboMenuItemId null when no qualifier
            // has a combo, or when that qualifier's menu items contain no combo entry.
            // ProgramQualifiers and each pq.Qualifier must be non-null for the lookup to run.
            if (HasCombo)
            {
                // choose the first qualifier that is a combo
                Guid? comboMenuItemId = program.ProgramQualifiers
                    .FirstOrDefault(pq => pq.Qualifier.HasCombo)?
                    .Qualifier?
                    .QualifierMenuItems?
                    .FirstOrDefault(qm => qm.IsCombo)?.MenuItemId;
                QualifyingComboMenuItemId = comboMenuItemId;
            }   
        }

        [DataMember]
        public Guid ProgramId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<Guid> QualifyingOrderItemIds { get; set; }

        [DataMember]
        public AvailableCombo QualifyingCombo { get; set; }

        /// <summary>
        /// These two properties have no DataMember, so they are used in-process and are not part of
        /// the serialized contract.
        /// </summary>
        public bool HasCombo { get; set; }
        public Guid? QualifyingComboMenuItemId { get; set; }
    }
}
