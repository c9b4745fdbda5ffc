/*
 * Looks up customers by VIN, plate or mobile number and narrows the result to one customer and one
 * vehicle, which it then publishes as a VehicleInfoFoundEvent. Search clears any earlier selection
 * and asks the customer search service. With no hits, it hands the query to the bus as a
 * GetVehicleInfoCommand. With one hit, it selects that customer. With several hits, it fills
 * Customers and raises MultipleCustomersFoundEvent so the UI can ask. Selecting a customer runs
 * the same one-or-many logic on that customer's vehicles. Selecting a vehicle from the list
 * publishes the event for the selected customer and that vehicle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.VehicleInfo;
using WellaVik.Business.Inspections.QueryStack.Services.CustomerSearch;
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo.Enums;
using WellaVik.DataContract.Api.Mobile.New;
using WellaVik.DataContract.WebApi.CustomerSearch.Dto;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UI.UiController.Helpers;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Inspection.Reception.Search;

namespace WellaVik.UiController.ViewModels.Inspection.Reception;

public class CustomerVehicleSearchViewModel : ViewModelBase
{
    private readonly ICustomerSearchService _customerSearchService;
    private readonly IMessageBus _bus;

    private VehicleItemViewModel _selectedVehicle;
    private CustomerItemViewModel _selectedCustomer;

    public CustomerVehicleSearchViewModel(ICustomerSearchService customerSearchService, IMessageBus bus) : base(null, null)
    {
        _customerSearchService = customerSearchService ?? throw new ArgumentNullException(nameof(customerSearchService));
        _bus = bus ?? throw new ArgumentNullException(nameof(bus));
    }

    public event EventHandler MultipleCustomersFoundEvent;

    public event EventHandler MultipleVehiclesFoundEvent;

    public List<CustomerItemViewModel> Customers { get; protected set; }

    /// <summary>
    /// The setter always runs OnCustomerSelected, even when the same value is set again, so
    /// re-selecting a customer repeats the vehicle step.
    /// </summary>
    public CustomerItemViewModel SelectedCustomer
    {
        get => _selectedCustomer;
        set
        {
            _selectedCustomer = value;
            OnCustomerSelected();
        }
    }

    public List<VehicleItemViewModel> Vehicles { get; protected set; }

    /// <summary>
    /// The setter publishes the event directly, so SelectedCustomer must already be set before a
    /// vehicle is picked from Vehicles.
    /// </summary>
    public VehicleItemViewModel SelectedVehicle
    {
        get => _selectedVehicle;
        set
        {
            _selectedVehicle = value;
            OnVehicleSelected();
        }
    }

    /// <summary>
    /// Remembers the last non-blank query and its kind. Both are set before the service call, so
    /// they hold the query even when it finds nothing.
    /// </summary>
    internal string Query { get; private set; }

    internal VehicleInfoSearchProperty SearchProperty { get; private set; }

    public async Task SearchByVin(string vin)
    {
        await Search(vin, VehicleInfoSearchProperty.Vin);
    }

    public async Task SearchByPlate(string plate)
    {
        await Search(plate, VehicleInfoSearchProperty.Plate);
    }

    public async Task SearchByMobile(string phone)
    {
        await Search(phone, VehicleInfoSearchProperty.Mobile);
    }

    /// <summary>
    /// Blank or whitespace queries return before Clear, so an empty input keeps the previous
    /// results and selection.
    /// </summary>
    private async Task Search(string query, VehicleInfoSearchProperty searchProperty)
    {
        if (string.IsNullOrWhiteSpace(query))
            return;

        // Clear resets the selection through the property setters. Their null checks make the
        // handlers return at once, so nothing is published.
        Clear();

        Query = query;
        SearchProperty = searchProperty;

        var foundItems = await _customerSearchService.Search(query, searchProperty);

        // A null result is treated like an empty one. Either way the query goes to the bus instead
        // of updating this view model.
        if (foundItems == null || foundItems.Count == 0)
        {
            _bus.Run(new GetVehicleInfoCommand(query, searchProperty));

            return;
        }

        if (foundItems.Count == 1)
        {
            var firstOrDefault = foundItems.FirstOrDefault();
            SelectedCustomer = CreateCustomerItemVm(firstOrDefault);

            return;
        }

        Customers = foundItems.Select(CreateCustomerItemVm).ToList();

        // The event is raised on the UI thread because this method continues after an await and
        // may be on a background thread.
        RunOnUiThread(() => { MultipleCustomersFoundEvent?.Invoke(this, null); });
    }

    private void OnCustomerSelected()
    {
        if (SelectedCustomer is null)
            return;

        var customer = SelectedCustomer.DataContract;

        // A customer without vehicles ends the flow silently: no list and no event.
        if (customer?.Vehicles == null || customer.Vehicles.Count == 0)
            return;

        var vehicles = customer.Vehicles;
        if (vehicles.Count == 1)
        {
            PublishEvent(customer, vehicles.FirstOrDefault());
            return;
        }

        Vehicles = vehicles.Select(CreateVehicleItemVm).ToList();

        RunOnUiThread(() => { MultipleVehiclesFoundEvent?.Invoke(this, null); });
    }

    private void OnVehicleSelected()
    {
        if (SelectedVehicle is null)
            return;

        PublishEvent(SelectedCustomer.DataContract, SelectedVehicle.DataContract);
    }

    /// <summary>
    /// Copies the same vehicle fields into both VehicleInfo and RepairOrder, adding the customer's
    /// contact fields to the repair order. The year string is parsed once for both: "2019" gives
    /// 2019, while "" or "n/a" gives null rather than failing.
    /// </summary>
    private void PublishEvent(CustomerDto customer, VehicleDto vehicle)
    {
        var ev = new VehicleInfoFoundEvent();
        int? year = null;
        if (int.TryParse(vehicle.Year, out var parsedYear))
            year = parsedYear;
        ev.VehicleInfo =  new OrmTest.VehicleInfo
        {
            Vin = vehicle.Vin,
            Plates = vehicle.Plates,
            Make = vehicle.Make,
            Model = vehicle.Model,
            Year = year
        };
        ev.RepairOrder = new RepairOrderByVin
        {
            ConsumerFirstName = customer.FirstName,
            ConsumerLastName = customer.LastName,
            Email = customer.Email,
            MobileNumber = customer.Mobile,
            LandLine = customer.Landline,

            Vin = vehicle.Vin,
            Plates = vehicle.Plates,
            Make = vehicle.Make,
            Model = vehicle.Model,
            Year =   year,
        };
        _bus.Publish(ev);
    }

    private void Clear()
    {
        SelectedCustomer = null;
        SelectedVehicle = null;
        Vehicles = null;
        Customers = null;
    }

    private CustomerItemViewModel CreateCustomerItemVm(CustomerDto dto, int index = 0)
    {
        return new CustomerItemViewModel(dto);
    }

    private VehicleItemViewModel CreateVehicleItemVm(VehicleDto dto, int index = 0)
    {
        return new VehicleItemViewModel(dto);
    }
}
