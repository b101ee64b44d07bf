/*
 * Holds a stored rule set: its name and rule text, a major and minor version, a status code, an
 * assembly path and activity name, a priority, an active flag and a modification date. It has no
 * navigation properties.
 */
namespace Renrotec.DAL
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
public class TaxRuleSet
{

    public TaxRuleSet()
    {
    }


    public System.Guid TaxRuleSetId { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string Name { get; set; }

    /// <summary>
    /// The version is split into two integers, so ordering by version means comparing MajorVersion
    /// first and then MinorVersion.
    /// </summary>
    public int MajorVersion { get; set; }

    public int MinorVersion { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string RuleSet { get; set; }

    public short Status { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string AssemblyPath { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string ActivityName { get; set; }

    public System.DateTime ModifiedDate { get; set; }

    public bool IsActive { get; set; }

    public int Priority { get; set; }

}

}
