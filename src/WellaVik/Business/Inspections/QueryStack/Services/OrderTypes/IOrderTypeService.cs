/*
 * Returns order types as a list and takes no arguments.
 */
using WellaVik.DataContract.WebApi.OrderTypes.Dto;
using System.Collections.Generic;

namespace WellaVik.Business.Inspections.QueryStack.Services.OrderTypes;

public interface IOrderTypeService
{
    IList<OrderTypeDto> GetOrderTypes();
}
