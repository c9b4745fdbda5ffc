/*
 * Pairs labor and parts value objects for one inspection item in a data contract that holds data
 * only.
 */
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;
using System.Runtime.Serialization;

namespace WellaVik.Business.Inspections.QueryStack.Dto.Inspections.Items;

[DataContract]
public class PartsAndLaborInfoDto
{
    [DataMember]
    public LaborInfo Labor { get; set; }

    [DataMember]
    public PartsInfo Parts { get; set; }
}
