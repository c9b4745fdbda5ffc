/*
 * Inspection priorities; Low is zero and thus the default, and NA comes last at 3.
 */
namespace RepairLibrary.DataContract.API.Mobile.New
{
    public enum PriorityLevel
    {
        Low,
        Med,
        Urgent,
        NA
    }
}
