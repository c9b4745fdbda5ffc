/*
 * Commands that change an inspection and save it at once.
 */
using WellaVik.Business.Logic.Inspections.Estimates;
using OrmTest;
using System;

namespace WellaVik.Business.Logic
{
    public static class InspectionCommandsLogic
    {
        public static void ChangePlates(Inspection inspection, string plates)
        {
            inspection.Plates = plates;

            InspectionLogic.Save(inspection);
        }

        /// <summary>
        /// задать VIN для инспекции
        /// </summary>
        /// <param name="isScanned">если true, то сканированный, если false — набранный</param>
        public static void SetVin(Inspection inspection, string vin, bool isScanned)
        {
            var now = DateTime.Now;

            // If the VIN for the given source (scanned or typed) is unchanged, nothing is saved
            // and the jobs are kept.
            if (isScanned && inspection.ScannedVin == vin)
                return;

            if (!isScanned && inspection.TypedVin == vin)
                return;


            inspection.SetVin(vin, isScanned, now);
            InspectionLogic.Save(inspection);
            // Jobs are deleted only after a real VIN change has been saved.
            InspectionItemJobLogic.DeleteJobsByInspectionId(inspection.Id);
        }
    }
}
