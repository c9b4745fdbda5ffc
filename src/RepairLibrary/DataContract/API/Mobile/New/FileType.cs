/*
 * Kinds of uploaded media; Photo is zero and therefore the default value.
 */
namespace RepairLibrary.DataContract.API.Mobile.New
{
    public enum FileType
    {
        Photo,
        Video,
        Audio
    }
}
