using OrmTest;
using WellaVik.Business.DataAccess.Entities.Inspection.Estimates;

namespace WellaVik.Business.Logic.Inspections.Estimates
{
    /// <summary>
    /// Keywords of item type names that have a job catalogue of their own (per VIN); other types
    /// share the general one.
    /// </summary>
    public static class JobKeywordLogic
    {
        public static bool HasKeyword(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;

            List<JobKeyword> keywords;
            lock (DbContext.Locker)
            {
                keywords = DbContext.DB.Table<JobKeyword>().ToList();
            }
            return keywords.Any(x => !string.IsNullOrEmpty(x.Keyword) && name.IndexOf(x.Keyword, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Replaces the stored keywords with the given ones.
        /// </summary>
        public static void Replace(IEnumerable<string> keywords)
        {
            DbContext.RunDbOperation(() =>
            {
                DbContext.DeleteAll<JobKeyword>();
                foreach (var keyword in keywords)
                    DbContext.Insert(new JobKeyword { Keyword = keyword });
            });
        }
    }
}
