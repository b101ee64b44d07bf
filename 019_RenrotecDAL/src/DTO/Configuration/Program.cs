namespace Renrotec.DAL.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    
    using Renrotec.DAL.DTO.Configuration.Programs;

    /// <summary>
    /// Represents a voca program which provides information about which tender the user is attempting to pay with
    /// </summary>
    [DataContract, Serializable]
    public class Program
    {
        /// <summary>
        /// The lists are created here so new objects can be added to at once.
        /// DataContractSerializer does not run constructors, so after deserialization either list
        /// can still be null.
        /// </summary>
        public Program()
        {
            this.Qualifiers = new List<Qualifier>();
            this.ProgramQualifiers = new List<ProgramQualifier>();
        }
        /// <summary>
        /// Get name of object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns "(null)" instead of throwing when Name is unset, so the object can still be
            // shown in lists and debug views.
            if (this.Name != null)
                return this.Name.ToString();
            else
                return "(null)";
        }

        [DataMember]
        public System.Guid ProgramId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [Obsolete]
        [DataMember]
        public ProgramProcessorType ProgramProcessor { get; set; }

        [Obsolete("Use Type2 instead.")]
        [DataMember]
        public ProgramType Type { get; set; }

        [DataMember]
        public ProgramType2 Type2 { get; set; }

        [DataMember]
        public ProgramValueType ValueType { get; set; }

        [DataMember]
        public int ExternalCode { get; set; }

        [DataMember]
        public System.Guid? PaymentOptionId { get; set; }

        [DataMember]
        public bool ActivationSupported{ get; set; }

        [DataMember]
        public bool ReloadSupported { get; set; }

        [DataMember]
        public bool CashoutSupported { get; set; }

        [Obsolete]
        [DataMember]
        public PointValueType PointType { get; set; }

        [DataMember]
        public System.Guid AdjustmentReasonId { get; set; }

        [DataMember]
        public AdjustmentReason AdjustmentReason { get; set; }

        /// <summary>
        /// For backward compatibility on older gift card systems.
        /// </summary>
        [Obsolete("For backward compatibility on older gift card systems.")]
        [DataMember]
        public List<Qualifier> Qualifiers { get; set; }

        [DataMember]
        public List<ProgramQualifier> ProgramQualifiers { get; set; }

        [DataMember]
        public bool HasCombo { get; set; }


        /// <summary>
        /// Parses a program type name, ignoring case. A null or empty name gives Unknown. A name
        /// that does not parse is mapped only if it is a known older alias; any other name throws.
        /// </summary>
        public static ProgramType ConvertFromProgramTypeEnum(string name)
        {
            ProgramType programType = ProgramType.Unknown;

            // If the name is specified, then attempt to parse it 
            if (!string.IsNullOrEmpty(name))
            {
                // Attempt to derive the enum type from the sting name specified
                if (!Enum.TryParse(name, true, out programType))
                {
                    // Old enums sent by FCC for backward compatibility
                    string normalizedName = name.ToLower();
                    // "compcard" is compared after lowercasing, so any casing of it maps to
                    // RedeemCard.
                    if (normalizedName == "compcard")
                    {
                        programType = ProgramType.RedeemCard;
                    }
                    else
                    {
                        // don't know what this is
                        throw new Exception(string.Format("Program type enum not supported or unknown : {0}", name));
                    }
                }

            }
            else
            {
                programType = ProgramType.Unknown;
            }

            return programType;
        }


        /// <summary>
        /// Never throws. A null or empty name gives Undefined. When parsing fails, TryParse sets
        /// the result to the enum's zero value, which may not be Undefined.
        /// </summary>
        public static ProgramType2 ConvertFromProgramType2Enum(string type2Enum)
        {
            ProgramType2 type2 = ProgramType2.Undefined;
         
            // If the name is specified, then attempt to parse it 
            if (!string.IsNullOrEmpty(type2Enum))
            {
                // Attempt to derive the enum type from string name specified
                Enum.TryParse(type2Enum, true, out type2);
            }

            return type2;
        }

        /// <summary>
        /// Never throws. A null or empty name gives Dollar. When parsing fails, TryParse sets the
        /// result to the enum's zero value, which may not be Dollar.
        /// </summary>
        public static ProgramValueType ConvertFromProgramValueTypeEnum(string valueTypeEnum)
        {
            ProgramValueType programValueType = ProgramValueType.Dollar;

            // If the name is specified, then attempt to parse it 
            if (!string.IsNullOrEmpty(valueTypeEnum))
            {
                // Attempt to derive the enum type from string name specified
                Enum.TryParse(valueTypeEnum, true, out programValueType);
            }

            return programValueType;
        }
    }
}
