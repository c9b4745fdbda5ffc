/*
 * Downloads the job catalogue tree for an inspection item and replaces the stored tree. The tree
 * has four levels: groups, operations, variants and jobs. Its key is the pair of VIN and item type
 * name. Both are cleared to empty when the type name has no job keyword, so all such items share
 * one general tree. A failed or non-Ok answer leaves stored data untouched; otherwise the
 * hierarchy row and its tree are written inside one RunDbOperation call.
 */
using System;
using System.Collections.Generic;
using OrmTest;
using WellaVik.Business.DataAccess.Entities.Inspection.Estimates;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Estimates;
using WellaVik.Business.Logic.Inspections.Estimates;
using WellaVik.Infrastructure.Messaging;
using WellaVik.WcfClient.Clients.Interfaces;
using WellaVik.WcfClient.Dto.Estimates;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.Estimates
{
    /// <summary>
    /// Fetches the job catalogue for the item's vehicle and type (the general one for a type with no
    /// keyword) and stores it as the hierarchy EstimatesService reads.
    /// </summary>
    internal class RefreshJobGroupHierarchyCommandHandler : IHandleMessage<RefreshJobGroupHierarchyCommand>
    {
        private readonly IEstimateJobClient _EstimateJobClient;

        public RefreshJobGroupHierarchyCommandHandler(IEstimateJobClient estimateJobClient)
        {
            _EstimateJobClient = estimateJobClient ?? throw new ArgumentNullException(nameof(estimateJobClient));
        }

        public void Handle(RefreshJobGroupHierarchyCommand cmd)
        {
            var item = InspectionItemLogic.GetById(cmd.InspectionItemId);
            // A null VIN or type name becomes empty, so the key used for the request and the
            // lookup is never null.
            var vin = InspectionLogic.GetById(item.InspectionId).Vin ?? string.Empty;
            var typeName = InspectionTypeLogic.GetById(item.InspectionTypeId).Name ?? string.Empty;
            // A type whose name has no keyword is fetched and stored under ("", ""), whatever
            // vehicle the inspection has.
            if (!JobKeywordLogic.HasKeyword(typeName))
            {
                vin = string.Empty;
                typeName = string.Empty;
            }

            var result = _EstimateJobClient.GetItemJobHierarchy(new GetItemJobHierarchyInfo { Vin = vin, InspectionItemName = typeName });
            // A null or non-Ok result returns before touching the database, so the previous
            // hierarchy, its status and LastRefreshedAt stay as they were.
            if (result == null || result.ErrorCode != RepairLibrary.DataContract.API.Mobile.New.MobileApiErrorCode.Ok)
                return;

            DbContext.RunDbOperation(() =>
            {
                // Reuses the row for this VIN and type name or creates one; it is saved before the
                // child rows are written, and then its Id keys them.
                var hierarchy = JobsHierarchyLogic.GetByVinAndInspectionItemTypeName(vin, typeName)
                    ?? new JobsHierarchy { Vin = vin, InspectionItemTypeName = typeName };
                hierarchy.LastRefreshedAt = DateTime.Now;
                // VehicleNotFound is recorded only as a status; any groups in the answer are still
                // stored below.
                hierarchy.Status = result.VehicleNotFound ? GroupListResultStatusCode.VehicleNotFound : GroupListResultStatusCode.OK;
                JobsHierarchyLogic.Save(hierarchy);

                // Clears this hierarchy's group rows; the lower levels are not deleted here and
                // are written with InsertOrReplace, so an id already stored overwrites its old
                // row.
                DbContext.DB.Execute("DELETE FROM JobGroup WHERE HierarchyId = ?", hierarchy.Id);
                foreach (var group in result.Groups ?? new List<JobHierarchyNode>())
                {
                    // Each level keeps the server node's id and refers to its parent's id, so the
                    // four tables rebuild the tree as group, operation, variant and job.
                    DbContext.DB.InsertOrReplace(new JobGroup { Id = group.Id, HierarchyId = hierarchy.Id, Description = group.Description });
                    foreach (var operation in Children(group))
                    {
                        DbContext.DB.InsertOrReplace(new JobOperation { Id = operation.Id, GroupId = group.Id, Description = operation.Description });
                        foreach (var variant in Children(operation))
                        {
                            DbContext.DB.InsertOrReplace(new JobVariant { Id = variant.Id, OperationId = operation.Id, Description = variant.Description });
                            foreach (var job in Children(variant))
                                DbContext.DB.InsertOrReplace(new Job { Id = job.Id, JobVariantId = variant.Id, Description = job.Description });
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Turns a null child list into an empty one, so the nested loops need no null checks.
        /// </summary>
        private static IEnumerable<JobHierarchyNode> Children(JobHierarchyNode node)
        {
            return node.Children ?? new List<JobHierarchyNode>();
        }
    }
}
