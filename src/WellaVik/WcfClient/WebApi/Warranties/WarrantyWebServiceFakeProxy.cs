/*
 * Stands in for the warranty service with canned data. GetWarranties waits briefly, then returns a
 * fixed list of four warranty entries without any network call. It implements the same interface
 * as the real proxy, so either one can be supplied to callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.Warranties.Dto;
using WellaVik.WebApi.WebProxies.Base.WebProxies;
using WellaVik.WcfClient.Common;
using System.Net.Http;
using WellaVik.DataContract.WebApi.Warranties;

namespace WellaVik.WcfClient.WebApi.Warranties
{
    public class WarrantyWebServiceFakeProxy : IWarrantyWebService
    {
        public async Task<WarrantyHistoryResult> GetWarranties(string vin)
        {
            // Resumes after 300 milliseconds, so callers get a task that completes later rather
            // than one that has already finished.
            await Task.Delay(300);

            return new WarrantyHistoryResult()
            {
                WarrantyList = new List<WarrantyDto>()
                {
                    new WarrantyDto(){
                        // Only the second entry sets RepairDate and Kilometers, and the others
                        // leave them at their defaults. The second entry's long description
                        // repeats one text several times.
                        Status = "InProgress",
                        Description = "But caught knew left deemed the left from"
                    },
                    new WarrantyDto(){
                        RepairDate = new DateTime(2011,5,5),
                        Kilometers = 55665,
                        Status = "Rejected",
                        Description = "Were the in and longed harolds ee one lowly venerable Were the in and longed harolds ee one lowly venerableWere the in and longed harolds ee one lowly venerableWere the in and longed harolds ee one lowly venerableWere the in and longed harolds ee one lowly venerable"
                    },
                    new WarrantyDto(){
                        Status = "Approved",
                        Description = "in and longed harolds"
                    },
                    new WarrantyDto(){
                        Status = "Approved",
                        Description = "in and longed harolds"
                    }
                }
            };
        }
    }
}
