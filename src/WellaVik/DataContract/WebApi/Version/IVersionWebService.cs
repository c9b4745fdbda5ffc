/*
 * Fetches a version string asynchronously, with no input.
 */
using System.Threading.Tasks;

namespace WellaVik.DataContract.WebApi.Version
{
    public interface IVersionWebService {
        Task<string> GetVersion();
    }

}
