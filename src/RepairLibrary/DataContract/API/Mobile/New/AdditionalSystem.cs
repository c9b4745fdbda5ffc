/*
 * Values for the optional AdditionalSystem field of an inspection item start request; Audio is the
 * only member.
 */
namespace RepairLibrary.DataContract.API.Mobile.New
{
    public enum AdditionalSystem
    {
        Audio
    }
}
