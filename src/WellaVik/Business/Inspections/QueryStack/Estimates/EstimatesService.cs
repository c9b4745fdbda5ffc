/*
 * Reads a locally stored job hierarchy for an inspection item: groups contain operations,
 * operations contain job variants, and variants contain jobs. Each level's query also flags
 * whether some job below that row is linked to the inspection item through
 * InspectionItemJob.SelectedJobId. A caller drills down by taking a group id, then an operation
 * id, then a variant id from one result and passing it into the next query. The group methods
 * first find the hierarchy from the VIN and inspection type name, and report when the local copy
 * is missing, empty or older than the refresh interval. Every query runs while holding
 * DbContext.Locker, so calls from this service never use DbContext.DB at the same time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WellaVik.Business.DataAccess.Entities.Inspection.Estimates;
using WellaVik.Business.Inspections.QueryStack.Estimates.Dto;
using WellaVik.Business.Inspections.QueryStack.Services.Estimates.Dto;
using WellaVik.Business.Logic.Inspections.Estimates;
using OrmTest;

namespace WellaVik.Business.Inspections.QueryStack.Estimates
{
    public class EstimatesService : IEstimatesService
    {
        /// <summary>
        /// Maximum age of a hierarchy's LastRefreshedAt before the local copy counts as stale and
        /// must be fetched from the server again.
        /// </summary>
        private static readonly TimeSpan RefreshFrequency = TimeSpan.FromMinutes(30);

        /// <summary>
        /// The first placeholder is the inspection item id used inside EXISTS, and the second is
        /// the hierarchy id. HasSelectedItems is 1 when any job reached through the group's
        /// operations and variants is selected for that item, and 0 otherwise.
        /// </summary>
        private const string GroupsSelectionSqlQuery = @"
                SELECT
                    jg.Id,
                    jg.Description,
                    (CASE
		                WHEN EXISTS(
                            SELECT 1
                            FROM
                                JobOperation jo
                                INNER JOIN JobVariant jv ON jv.OperationId = jo.Id
                                INNER JOIN Job j ON j.JobVariantId = jv.Id
                                INNER JOIN InspectionItemJob iij ON iij.SelectedJobId = j.Id
                            WHERE
                                jo.GroupId = jg.Id
                                AND iij.InspectionItemId = ?
                        ) THEN 1
		                ELSE 0
	                 END) AS HasSelectedItems
                FROM
                    JobGroup jg
                WHERE
                    jg.HierarchyId = ? ";
        
        /// <summary>
        /// Returns null when no hierarchy exists, when the hierarchy is stale, or when it holds
        /// anything but exactly one group. Otherwise it returns that single group with its
        /// selection flag.
        /// </summary>
        public GroupDto GetSingleGroup(string vin, string inspectionItemName, int? inspectionItemId)
        {
            var jobsHierarchy = JobsHierarchyLogic.GetByVinAndInspectionItemTypeName(vin, inspectionItemName);
            if (jobsHierarchy == null)
            {
                return null;
            }

            // Example: a hierarchy last refreshed 45 minutes ago exceeds the 30-minute limit, so
            // the method returns null. One refreshed 10 minutes ago goes on to the database check.
            var needRefreshFromServer = DateTime.Now - jobsHierarchy.LastRefreshedAt > RefreshFrequency;
            if (needRefreshFromServer)
            {
                return null;
            }

            try
            {
                lock (DbContext.Locker)
                {
                    // Zero groups and two or more groups both return null, so a single group is
                    // only returned when the hierarchy has exactly one.
                    var hasJobGroupsInDb = DbContext.DB.Table<JobGroup>().Where(x => x.HierarchyId == jobsHierarchy.Id).Count() == 1;
                    if (!hasJobGroupsInDb)
                    {
                        return null;
                    }

                    // Because of the count check above, FirstOrDefault here picks the hierarchy's
                    // only group.
                    var firstGroup = DbContext.DB.Query<GroupDto>(GroupsSelectionSqlQuery, inspectionItemId, jobsHierarchy.Id)
                        .FirstOrDefault();

                    return firstGroup;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                // This pauses in an attached debugger. The bare throw then rethrows the exception
                // with its original stack trace, so callers still see the failure.
                Debugger.Break();
                throw;
            }
        }
        
        /// <summary>
        /// Builds the top level of the hierarchy. Groups is never null, because it starts as an
        /// empty list and is otherwise replaced by a ToList result. A missing type name returns an
        /// empty response. An empty VIN returns only the name. A missing hierarchy returns with
        /// NeedRefreshFromServer set.
        /// </summary>
        public GroupListDto GetGroups(int inspectionItemId)
        {
            var response = new GroupListDto
            {
                Groups = new List<GroupDto>()
            };

            // These lookup results are used directly, so the item, its inspection and its
            // inspection type must all exist for the given id.
            var inspectionItem = InspectionItemLogic.GetById(inspectionItemId);
            var inspection = InspectionLogic.GetById(inspectionItem.InspectionId);
            var inspectionItemType = InspectionTypeLogic.GetById(inspectionItem.InspectionTypeId);
            
            // The inspection type's name is also the name under which the jobs hierarchy is looked
            // up together with the VIN.
            var jobsHierarchyName = inspectionItemType.Name;
            if (string.IsNullOrEmpty(jobsHierarchyName))
            {
                return response;
            }

            var vin = inspection.Vin;
            response.InspectionItemName = jobsHierarchyName;

            if (string.IsNullOrEmpty(vin))
            {
                return response;
            }

            var jobsHierarchy = JobsHierarchyLogic.GetByVinAndInspectionItemTypeName(vin, jobsHierarchyName);
            if (jobsHierarchy == null)
            {
                response.NeedRefreshFromServer = true;
                return response;
            }

            response.Status = jobsHierarchy.Status;

            try
            {
                lock (DbContext.Locker)
                {
                    // The parameter order matches the placeholders: the item id inside EXISTS
                    // first, then the hierarchy id.
                    response.Groups = DbContext.DB.Query<GroupDto>(GroupsSelectionSqlQuery, inspectionItemId, jobsHierarchy.Id).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                Debugger.Break();
                throw;
            }

            var now = DateTime.Now;
            // Example: three groups refreshed 40 minutes ago give true, and zero groups refreshed
            // 5 minutes ago also give true. Only three groups refreshed 5 minutes ago give false.
            response.NeedRefreshFromServer = response.Groups?.Count == 0 || (now - jobsHierarchy.LastRefreshedAt > RefreshFrequency);
            return response;
        }

        /// <summary>
        /// Lists the jobs of one variant. IsSelected is 1 when an InspectionItemJob row links the
        /// item to that job. Only jobVariantId filters the rows.
        /// </summary>
        public IList<JobDto> GetJobs(int inspectionItemId, string groupId, string operationId, string jobVariantId)
        {
            const string sqlQuery = @"
                SELECT
                    j.Id,
                    j.Description,
                    (CASE
		                WHEN EXISTS(
                            SELECT 1
                            FROM
                                InspectionItemJob iij
                            WHERE
                                iij.SelectedJobId = j.Id
                                AND iij.InspectionItemId = ?
                        ) THEN 1
		                ELSE 0
	                 END) AS IsSelected
                FROM
                   Job j
                WHERE
                    j.JobVariantId = ? ";

            try
            {
                lock (DbContext.Locker)
                {
                    var dblist = DbContext.DB.Query<JobDto>(sqlQuery, inspectionItemId, jobVariantId).ToList();
                    return dblist;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                Debugger.Break();
                throw;
            }
        }

        /// <summary>
        /// Lists the variants of one operation, filtered only by operationId. HasSelectedItems is 1
        /// when any job of the variant is selected for the item.
        /// </summary>
        public IList<JobVariantDto> GetJobVariants(int inspectionItemId, string groupId, string operationId)
        {
            const string sqlQuery = @"
                SELECT
                    jv.Id,
                    jv.Description,
                    (CASE
		                WHEN EXISTS(
                            SELECT 1
                            FROM
                                Job j
                                INNER JOIN InspectionItemJob iij ON iij.SelectedJobId = j.Id
                            WHERE
                                j.JobVariantId = jv.Id
                                AND iij.InspectionItemId = ?
                        ) THEN 1
		                ELSE 0
	                 END) AS HasSelectedItems
                FROM
                   JobVariant jv
                WHERE
                    jv.OperationId = ? ";

            try
            {
                lock (DbContext.Locker)
                {
                    var dblist = DbContext.DB.Query<JobVariantDto>(sqlQuery, inspectionItemId, operationId)
                        .ToList();

                    return dblist;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                Debugger.Break();
                throw;
            }
        }

        /// <summary>
        /// Lists the operations of one group. HasSelectedItems is 1 when any job under any of the
        /// operation's variants is selected for the item.
        /// </summary>
        public IList<OperationDto> GetOperations(int inspectionItemId, string groupId)
        {
            const string sqlQuery = @"
                SELECT
                    jo.Id,
                    jo.Description,
                    (CASE
		                WHEN EXISTS(
                            SELECT 1
                            FROM
                                JobVariant jv
                                INNER JOIN Job j ON j.JobVariantId = jv.Id
                                INNER JOIN InspectionItemJob iij ON iij.SelectedJobId = j.Id
                            WHERE
                                jv.OperationId = jo.Id
                                AND iij.InspectionItemId = ?
                        ) THEN 1
		                ELSE 0
	                 END) AS HasSelectedItems
                FROM
                    JobOperation jo
                WHERE
                    jo.GroupId = ? ";

            try
            {
                lock (DbContext.Locker)
                {
                    var dblist = DbContext.DB.Query<OperationDto>(sqlQuery, inspectionItemId, groupId)
                        .ToList();
                    return dblist;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                Debugger.Break();
                throw;
            }
        }
    }
}
