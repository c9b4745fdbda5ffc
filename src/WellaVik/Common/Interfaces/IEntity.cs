/*
 * Gives an entity a settable identifier whose type TId the caller chooses.
 */
namespace WellaVik.Common.Interfaces
{
    public interface IEntity<TId>
    {
        TId Id { get; set; }
    }
}
