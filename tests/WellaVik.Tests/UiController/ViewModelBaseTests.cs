/*
 * Tests for the view model base and its helpers: building a view model through IoC from an
 * argument while muting change notifications, falling back to the registered background runner,
 * and the search worker's handling of failing and re-entrant searches. InlineRunner runs every
 * action at once on the calling thread and logs each call with its caller, so all checks can run
 * synchronously.
 */
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Inspection;
using WellaVik.UiController.ViewModels.Inspection.Types;
using WellaVik.UiController.ViewModels.Other;
using Xunit;

namespace WellaVik.Tests.UiController
{
	public class ViewModelBaseTests
	{
		internal class InlineRunner : IBackgroundThreadRunner
		{
			public List<string> Calls { get; } = new List<string>();

			public void RunOnUiThread(Action action, string caller = null) { Calls.Add("ui " + caller); action(); }

			public void RunOnBackgroundThread(Action action, string caller = null) { Calls.Add("bg " + caller); action(); }

			/// <summary>
			/// The delay is only recorded; the action runs at once.
			/// </summary>
			public void ExecuteAfterDelay(Action action, long delayMilliseconds, string caller) { Calls.Add($"delay {delayMilliseconds} {caller}"); action(); }
		}

		[Fact]
		public void ScreenManagerWay_BuildsTheModelFromItsArg_AndSuppressedChangesStaySilent()
		{
			var arg = new SingleSelectionAndAddCustomViewModelArguments { Items = new List<SelectableItemModel> { new SelectableItemModel { Caption = "Audi" } } };
			var viewModel = (ViewModelBase)IocHelper.Get(typeof(SingleSelectionAndAddCustomViewModel), arg);
			var model = (SingleSelectionAndAddCustomViewModel)viewModel;
			var raised = new List<string>();
			viewModel.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

			viewModel.OnShow();
			model.Filter = "Au";
			viewModel.SupressPropertyChangedNotifications = true;
			model.Filter = "Bmw";
			viewModel.SupressPropertyChangedNotifications = false;
			viewModel.OnHide();

			// Four names are expected in all, and none of them may come from the "Bmw" change made
			// while suppression was on.
			Assert.Equal(new[] { "Filter", "IsAddEnabled", "FilteredItems", "HasItems" }, raised);
			// Matching ignores case, so "audi" finds the "Audi" item.
			Assert.True(model.IsExistsItemWithCaption("audi"));
			Assert.Equal("Bmw", model.SelectedItem.Caption);
		}

		[Fact]
		public void ModelBuiltWithoutRunner_UsesTheRegisteredOne()
		{
			var runner = new InlineRunner();
			IocHelper.RegisterInstance<IBackgroundThreadRunner>(runner);
			var viewModel = new VinScannerViewModel();
			var done = 0;

			// The background action itself asks for the UI thread; because InlineRunner is
			// synchronous, both have run before the next line.
			viewModel.RunOnBackgroundThread(() => viewModel.RunOnUiThread(() => done++, "Apply"));
			viewModel.ExecuteAfterDelay(() => done++, 100);

			Assert.Equal(2, done);
			// When the view model passes no caller, the logged entry ends after the space, which
			// gives "bg " and "delay 100 ".
			Assert.Equal(new[] { "bg ", "ui Apply", "delay 100 " }, runner.Calls);
		}

		[Fact]
		public void TypeSearch_AFailedSearchLeavesTheNextOneToRun_AndTheRunningTextAgainDropsAPendingOne()
		{
			var searches = new List<string>();
			SimpleSearchWorker worker = null;
			worker = new SimpleSearchWorker(new InlineRunner(), filter =>
			{
				searches.Add(filter);
				if (filter == "Fre")
					throw new InvalidOperationException("Types not read");
				if (filter == "A")
				{
					// The text changes while "A" runs, then goes back to "A".
					worker.ScheduleSearch("AB");
					worker.ScheduleSearch("A");
				}
			});

			// The search delegate's exception reaches the caller of ScheduleSearch, since the
			// inline runner runs the search at once.
			Assert.Throws<InvalidOperationException>(() => worker.ScheduleSearch("Fre"));
			worker.ScheduleSearch("A");

			// Only two searches ran: the failed "Fre" left the worker free for "A", and going back
			// to the running text "A" dropped the pending "AB".
			Assert.Equal(new[] { "Fre", "A" }, searches);
		}
	}
}
