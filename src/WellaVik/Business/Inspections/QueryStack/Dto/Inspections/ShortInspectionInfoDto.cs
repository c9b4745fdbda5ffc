/*
 * Holds a compact summary of one inspection with no behavior: identifiers, vehicle codes, a date
 * and an InspectionStatus value from the OrmTest namespace.
 */
using OrmTest;
using System;

namespace WellaVik.Business.Inspections.QueryStack.Dto.Inspections;

public class ShortInspectionInfoDto
{
    public int InspectionId { get; set; }
    public string RoNumber { get; set; }
    public string Vin { get; set; }
    public string Kba { get; set; }
    public DateTime Date { get; set; }
    public InspectionStatus Status { get; set; }
}
