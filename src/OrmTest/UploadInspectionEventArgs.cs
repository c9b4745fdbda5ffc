/*
 * Common base for the inspection upload events, giving each one the inspection id and entity.
 */
using System;
using WellaVik.Business.DataAccess.Entities.Inspection;

namespace OrmTest
{
	public abstract class UploadInspectionEventArgs : EventArgs
	{
		protected UploadInspectionEventArgs()
		{
		}

		public int InspectionId { get; protected set; }

		public Inspection TargetInspection { get; protected set; }
	}
}
