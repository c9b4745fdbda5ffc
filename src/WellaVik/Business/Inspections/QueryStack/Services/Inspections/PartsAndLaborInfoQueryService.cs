/*
 * Loads the parts and labor record for an inspection item and maps it into a PartsAndLaborInfoDto
 * with labor and parts sections, returning null when the item has no record.
 */
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;
using PartsAndLaborInfoDto = WellaVik.Business.Inspections.QueryStack.Dto.Inspections.Items.PartsAndLaborInfoDto;
using WellaVik.Business.Logic;

namespace WellaVik.Business.Inspections.QueryStack.Services.Inspections;

internal class PartsAndLaborInfoQueryService : IPartsAndLaborInfoQueryService
{
    public PartsAndLaborInfoDto? GetForInspectionItem(int inspectionItemId)
    {
        var entity = InspectionItemPartsInfoLoigc.GetForInspectionItem(inspectionItemId);

        if (entity == null)
        {
            return null;
        }

        // A null price stays null instead of becoming zero money, while the time or quantity is
        // still carried over. For example, a null LaborPrice with LaborTime 2 gives a LaborInfo
        // with null money and time 2.
        var partsAndLaborInfo = new PartsAndLaborInfoDto
        {
            Labor = new LaborInfo(entity.LaborPrice == null ? null : new Money(entity.LaborPrice.Value), entity.LaborTime),
            Parts = new PartsInfo(entity.PartsPrice == null ? null : new Money(entity.PartsPrice.Value), entity.PartsQuantity)
        };

        return partsAndLaborInfo;
    }
}
