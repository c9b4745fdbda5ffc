/*
 * Runs the SQLite data layer against a fresh database for each test. A temporary directory
 * provider gives DbContext a unique root; entities are then inserted directly or saved through the
 * logic classes and read back. The first test builds a small form template whose systems and
 * inspection types let it check how inspection systems are grouped and counted. The second checks
 * that an operation that throws leaves no rows. Both call DbContext.Initialize first, since the
 * later calls work on that database.
 */
using OrmTest;
using WellaVik.Business.DataAccess.Entities.Inspection.Other;
using WellaVik.Business.Logic;
using Xunit;

namespace WellaVik.Tests.Data
{
	[Collection("Database")]
	public class DatabaseTests
	{
		internal class TempDirectoryProvider : IDirectoryProvider
		{
			/// <summary>
			/// A new GUID per provider puts each test's data and media under its own folder, so no
			/// test opens another's database.
			/// </summary>
			readonly string _Root = Path.Combine(Path.GetTempPath(), "wellavik-" + Guid.NewGuid().ToString("N"));

			public string GetDataRootDirectory() => Path.Combine(_Root, "data");
			public string GetMediaRootDirectory() => Path.Combine(_Root, "media");
			public string GetNewPhotoFileName() => Guid.NewGuid() + ".jpg";
			public string GetNewVideoFileName() => Guid.NewGuid() + ".mp4";
			public string GetNewAudioFileName() => Guid.NewGuid() + ".m4a";
			public void CleanTemporaryDirectory() { }
		}

		/// <summary>
		/// Returns the same instance it inserts, so later lines can read the Id it holds after the
		/// insert.
		/// </summary>
		static T Insert<T>(T entity)
		{
			DbContext.Insert(entity);
			return entity;
		}

		[Fact]
		public void InspectionWithItemAndPartsIsStoredAndCountedBySystem()
		{
			var directories = new TempDirectoryProvider();
			DbContext.Initialize(directories);
			// Initialize creates the database file WellaVik.db3 under the data root.
			Assert.True(File.Exists(Path.Combine(directories.GetDataRootDirectory(), "WellaVik.db3")));

			var template = Insert(new InspectionFormTemplate { InspectionFormTemplateName = "Full", ServerTemplateId = 7 });
			var brakes = Insert(new InspectionSystem { Name = "Brakes", InspectionFormTemplateId = template.Id, OrderIndex = 1, ServerSystemId = Guid.NewGuid() });
			var tyres = Insert(new InspectionSystem { Name = "Tyres", InspectionFormTemplateId = template.Id, OrderIndex = 2, ServerSystemId = Guid.NewGuid() });
			var pads = Insert(new InspectionType { Name = "Pads" });
			var wipers = Insert(new InspectionType { Name = "Wipers" });
			var voice = Insert(new InspectionType { Name = "Voice", Kind = InspectionTypeKind.FakeAudioType });
			// Only Brakes is linked to a type, Pads. Wipers belongs to no system, and Voice is an
			// audio type.
			Insert(new InspectionSystemToInspectionTypeLink { InspectionSystemId = brakes.Id, InspectionTypeId = pads.Id });

			var inspection = new Inspection { RoNumber = "RO-1", Status = InspectionStatus.New };
			inspection.SetVin("WVWZZZ1JZXW000001", true, DateTime.Now);
			InspectionLogic.Save(inspection);
			var items = new SqliteRepository<InspectionItem>();
			var item = new InspectionItem { InspectionId = inspection.Id, InspectionTypeId = pads.Id, Priority = InspectionItemPriority.Red };
			items.Save(item);
			items.Save(new InspectionItem { InspectionId = inspection.Id, InspectionTypeId = wipers.Id, Priority = InspectionItemPriority.Yellow });
			items.Save(new InspectionItem { InspectionId = inspection.Id, InspectionTypeId = voice.Id });
			InspectionItemPartsInfoLoigc.Save(new InspectionItemPartsInfo { InspectionItemId = item.Id, PartsQuantity = 4, PartsPrice = 12.5m });

			var storedInspection = InspectionLogic.GetById(inspection.Id);
			Assert.Equal("WVWZZZ1JZXW000001", storedInspection.ScannedVin);
			Assert.Equal(InspectionItemPriority.Red, items.GetById(item.Id).Priority);
			var parts = InspectionItemPartsInfoLoigc.GetForInspectionItem(item.Id);
			Assert.Equal(12.5m, parts.PartsPrice);
			Assert.Equal(4, InspectionItemPartsInfoLoigc.GetQuantity(item.Id));

			// The system queries below run with this template selected and saved in the user
			// settings.
			UserSettingsLogic.Instance.SelectedInspectionFormTemplateId = template.Id;
			UserSettingsLogic.Save();
			Assert.Equal(tyres.Id, InspectionSystemLogic.GetNextSystem(brakes).Id);
			var systems = InspectionSystemLogic.GetForInspection(inspection.Id);

			// Five entries come back: recently used, audio notes, Brakes, Tyres and other. The
			// counts trace the three items: Voice counts under audio notes, Pads under Brakes
			// through its link, and Wipers, linked to no system, under other. That leaves recently
			// used and Tyres at 0.
			Assert.Equal(
				new[] { ShortInspectionSystemInfoType.RecentlyUsed, ShortInspectionSystemInfoType.AudioNotes, ShortInspectionSystemInfoType.Normal, ShortInspectionSystemInfoType.Normal, ShortInspectionSystemInfoType.Other },
				systems.Select(x => x.Type));
			Assert.Equal(new[] { 0, 1, 1, 0, 1 }, systems.Select(x => x.SelectedItemsCount));
			// Brakes comes before Tyres, matching their order indexes 1 and 2.
			Assert.Equal(brakes.ServerSystemId, systems[2].ServerSystemId);
			Assert.Equal("Tyres", systems[3].Name);
		}

		[Fact]
		public void FailedDbOperationLeavesNoRows()
		{
			DbContext.Initialize(new TempDirectoryProvider());

			// RunDbOperation lets the exception out, and the insert made inside it does not
			// remain.
			Assert.Throws<InvalidOperationException>(() => DbContext.RunDbOperation(() =>
			{
				DbContext.Insert(new Inspection { RoNumber = "RO-2" });
				throw new InvalidOperationException();
			}));

			// The table is read while holding DbContext.Locker, the context's shared lock.
			lock (DbContext.Locker)
			{
				Assert.Equal(0, DbContext.DB.Table<Inspection>().Count());
			}
		}
	}
}
