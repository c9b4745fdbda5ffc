/*
 * Looks up tower status by tower number; this call is synchronous and returns the response
 * directly rather than a Task.
 */
using WellaVik.DataContract.WebApi.TowerStatus.Dto;

namespace WellaVik.DataContract.WebApi.TowerStatus
{
    public interface ITowerStatusWebService
    {
        TowerStatusResponse GetTowerStatus(string towerNumber);
    }
}
