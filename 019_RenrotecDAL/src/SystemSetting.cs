/*
 * Holds a named setting whose value is stored as unbounded text, alongside integer category,
 * node-type and value-type codes and a modification time.
 */
namespace Renrotec.DAL
{
    using System;
    using System.ComponentModel.DataAnnotations;
    
public class SystemSetting
{

    public SystemSetting()
    {

    }


    public System.Guid SystemSettingId { get; set; }

    [Required]
    [StringLength(100)]
    public string Name { get; set; }

    [StringLength(500)]
    public string Description { get; set; }

    public Nullable<int> CategoryId { get; set; }

    public int NodeTypeId { get; set; }

    public int ValueTypeId { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    public string Value { get; set; }

    /// <summary>
    /// Settings nest by id only. There is no navigation property, so a parent must be loaded
    /// separately.
    /// </summary>
    public Nullable<System.Guid> ParentSettingId { get; set; }

    public System.DateTime ModifiedOn { get; set; }

    [StringLength(1000)]
    public string Notes { get; set; }

}

}
