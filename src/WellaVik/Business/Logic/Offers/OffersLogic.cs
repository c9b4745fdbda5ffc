using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.DataAccess.Entities.Offers;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.DataContract.WebApi.Offers;
using WellaVik.DataContract.WebApi.Offers.Dto;

namespace WellaVik.Business.Logic.Offers;

/// <summary>
/// Keeps the stored offers in step with the server's list. IsRefreshingChanged is raised when a
/// refresh starts and when it ends, failed or not.
/// </summary>
public static class OffersLogic
{
    private static readonly SqliteRepository<Offer> _OfferRepository = new SqliteRepository<Offer>();
    private static readonly object _Locker = new object();
    private static bool _IsRefreshing;

    public static event EventHandler IsRefreshingChanged;

    public static bool IsRefreshing
    {
        get { return _IsRefreshing; }
    }

    public static IList<Offer> GetAll()
    {
        return _OfferRepository.GetAll();
    }

    /// <summary>
    /// A call made while a refresh runs returns at once. On failure the stored offers stay.
    /// </summary>
    public static async Task RefreshFromServer()
    {
        lock (_Locker)
        {
            if (_IsRefreshing)
                return;

            _IsRefreshing = true;
        }
        IsRefreshingChanged?.Invoke(null, EventArgs.Empty);

        try
        {
            var result = await IocHelper.Get<IOffersWebService>().GetOffers();
            if (result != null && result.ErrorCode == MobileApiErrorCode.Ok && result.OfferList != null)
                Store(result.OfferList);
            else
                LogHelper.Warn("Offers not refreshed: {0} {1}", result?.ErrorCode, result?.Message);
        }
        catch (Exception ex)
        {
            LogHelper.WarnException("Offers not refreshed", ex);
        }
        finally
        {
            _IsRefreshing = false;
            IsRefreshingChanged?.Invoke(null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Offers carry no key of their own, so the stored rows are reused in the server's order and
    /// the rows left over are deleted.
    /// </summary>
    private static void Store(IList<OfferDto> offers)
    {
        DbContext.RunDbOperation(() =>
        {
            var stored = _OfferRepository.GetAll().OrderBy(x => x.Id).ToList();
            for (int i = 0; i < offers.Count; i++)
            {
                var offer = i < stored.Count ? stored[i] : _OfferRepository.Create();
                if (offer.ApplyFromDto(offers[i]) || offer.Id == 0)
                    _OfferRepository.Save(offer);
            }

            foreach (var offer in stored.Skip(offers.Count))
                _OfferRepository.Delete(offer);
        });
    }
}
