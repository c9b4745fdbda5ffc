/*
 * Asynchronously fetches warranties for a vehicle, keyed by its VIN string.
 */
using WellaVik.DataContract.WebApi.Warranties.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WellaVik.Business.Inspections.QueryStack.Services.Warranties;

public interface IWarrantyService
{
    Task<List<WarrantyDto>> GetForVehicle(string vin);
}
