using System;
using System.IO;
using SQLite;
using WellaVik.Business.DataAccess.Entities.Inspection;
using WellaVik.Business.DataAccess.Entities.Inspection.Estimates;
using WellaVik.Business.DataAccess.Entities.Inspection.Other;
using WellaVik.Business.DataAccess.Entities.Notifications;
using WellaVik.Business.DataAccess.Entities.Offers;
using WellaVik.Business.DataAccess.Entities.Other;

namespace OrmTest
{
	/// <summary>
	/// The shared SQLite connections: DB for the data, LogDB for ApplicationLog rows. Every access to
	/// DB goes under Locker.
	/// </summary>
	public class DbContext
	{
		const string DataFileName = "WellaVik.db3";
		const string LogFileName = "WellaVikLog.db3";

		static readonly Type[] _EntityTypes =
		{
			typeof(AppState), typeof(User), typeof(UserSettings), typeof(TeamMember),
			typeof(Inspection), typeof(InspectionItem), typeof(InspectionType), typeof(InspectionSystem),
			typeof(InspectionSystemToInspectionTypeLink), typeof(InspectionFormTemplate),
			typeof(ManufacturerApprovedTemplateDetails), typeof(InspectionEditStartInfo),
			typeof(InspectionConsumerInfo), typeof(ConsumerContact), typeof(InspectionServerNotification),
			typeof(VehicleInfo), typeof(VehicleMake), typeof(VehicleModel),
			typeof(MediaFile), typeof(PhotoOverlay), typeof(SignatureMediaFile), typeof(DeliverySignatureMediaFile),
			typeof(TechnicianSignatureMediaFile), typeof(SignatureAgreement),
			typeof(InspectionItemComment), typeof(AdditionalNote), typeof(FillInBlankCommentTemplate),
			typeof(FillInBlankOtherNoteTemplate), typeof(InspectionItemPartsInfo), typeof(InspectionItemJob),
			typeof(JobsHierarchy), typeof(JobGroup), typeof(JobOperation), typeof(JobVariant), typeof(Job),
			typeof(JobKeyword), typeof(Phase), typeof(PauseReason), typeof(Offer), typeof(JobTitle),
			typeof(Notification), typeof(ReceptionSettings),
		};

		public static readonly object Locker = new object();

		public static SQLiteConnection DB { get; private set; }

		public static SQLiteConnection LogDB { get; private set; }

		/// <summary>
		/// Opens (or creates) both databases in the data folder and creates any missing table.
		/// </summary>
		public static void Initialize(IDirectoryProvider directoryProvider)
		{
			string directory = directoryProvider.GetDataRootDirectory();
			Directory.CreateDirectory(directory);

			lock (Locker)
			{
				DB?.Close();
				DB = new SQLiteConnection(Path.Combine(directory, DataFileName));
				foreach (Type type in _EntityTypes)
				{
					DB.CreateTable(type);
				}
			}

			var logDb = new SQLiteConnection(Path.Combine(directory, LogFileName));
			logDb.CreateTable<ApplicationLog>();
			LogDB?.Close();
			LogDB = logDb;
		}

		/// <summary>
		/// Runs several steps as one database operation: under Locker and in one transaction,
		/// rolled back if a step throws. Nested calls become savepoints.
		/// </summary>
		public static void RunDbOperation(Action operation)
		{
			lock (Locker)
			{
				DB.RunInTransaction(operation);
			}
		}

		public static T RunDbOperation<T>(Func<T> operation)
		{
			T result = default(T);
			RunDbOperation(() => { result = operation(); });
			return result;
		}

		public static int Insert(object entity)
		{
			lock (Locker)
			{
				return DB.Insert(entity);
			}
		}

		public static int Update(object entity)
		{
			lock (Locker)
			{
				return DB.Update(entity);
			}
		}

		public static int Delete<T>(object primaryKey)
		{
			lock (Locker)
			{
				return DB.Delete<T>(primaryKey);
			}
		}

		public static int DeleteAll<T>()
		{
			lock (Locker)
			{
				return DB.DeleteAll<T>();
			}
		}
	}

	/// <summary>
	/// The instance form of RunDbOperation, for holders of a DbContext (view models call
	/// this.DbContext.RunDbOperation).
	/// </summary>
	public static class DbContextExtensions
	{
		public static void RunDbOperation(this DbContext dbContext, Action operation)
		{
			DbContext.RunDbOperation(operation);
		}

		public static T RunDbOperation<T>(this DbContext dbContext, Func<T> operation)
		{
			return DbContext.RunDbOperation(operation);
		}
	}
}
