/*
 * Checks how IocHelper builds objects. Given an argument, Get passes it to the constructor
 * parameter of its type, resolves registered interfaces and gives null for unregistered ones. A
 * default registration hands out one shared instance. The fixed clock makes the delivery slots
 * computed by DeliveryTimeService predictable.
 */
using WellaVik.Business.Inspections.QueryStack.Services.Appointments;
using WellaVik.Common.Ioc;
using WellaVik.Common.Other;
using Xunit;

namespace WellaVik.Tests.Infrastructure
{
	public class IocHelperTests
	{
		public class FixedClock : IDateTimeProvider
		{
			/// <summary>
			/// Fixed at 23:10, so the slots checked below never depend on the real time.
			/// </summary>
			public DateTime Now => new DateTime(2026, 3, 2, 23, 10, 0);
			public DateTime NowUtc => Now;
			public DateTime Today => Now.Date;
		}

		public interface IUnregisteredView
		{
		}

		public class ScreenModel
		{
			public ScreenModel(IUnregisteredView view, FixedClock arg, IDeliveryTimeService deliveryTimes)
			{
				View = view;
				Arg = arg;
				DeliveryTimes = deliveryTimes;
			}

			public IUnregisteredView View { get; }
			public FixedClock Arg { get; }
			public IDeliveryTimeService DeliveryTimes { get; }
		}

		[Fact]
		public void Get_GivesTheArgToTheFittingParameterAndResolvesTheRest()
		{
			IocHelper.Register<IDateTimeProvider, DateTimeProvider>();
			IocHelper.Register<IDeliveryTimeService, DeliveryTimeService>(singleton: false);
			var clock = new FixedClock();

			// The clock fills the FixedClock parameter, the unregistered view parameter gets null,
			// and the delivery service comes from its registration.
			var model = (ScreenModel)IocHelper.Get(typeof(ScreenModel), clock);
			var service = (DeliveryTimeService)IocHelper.Get(typeof(DeliveryTimeService), clock);

			Assert.Same(clock, model.Arg);
			Assert.Null(model.View);
			Assert.IsType<DeliveryTimeService>(model.DeliveryTimes);
			// Built with the fixed clock (23:10), only the 23:30 and midnight slots are left.
			Assert.Equal(new[] { new DateTime(2026, 3, 2, 23, 30, 0), new DateTime(2026, 3, 3) }, service.GetAvailableDeliveryTimes(null));
		}

		[Fact]
		public void Get_OfAnUnregisteredInterfaceIsNull_AndASingletonIsBuiltOnce()
		{
			Assert.Null(IocHelper.Get<IUnregisteredView>());

			// Registered without singleton: false, the comparer is built once, so both Gets return
			// the same instance.
			IocHelper.Register<IComparer<string>, StringComparerStub>();
			Assert.Same(IocHelper.Get<IComparer<string>>(), IocHelper.Get<IComparer<string>>());
		}

		public class StringComparerStub : IComparer<string>
		{
			public int Compare(string x, string y) => string.CompareOrdinal(x, y);
		}
	}
}
