namespace WellaVik.Business.Logic
{
    #region Using Directives.

    using System.Collections.Generic;
    using WellaVik.Common.Constants;
    #endregion

    /// <summary>
    /// Titles come in the fixed order they are listed, with Other last, and are read from
    /// CmMessages.LogOut.JobTitle.
    /// </summary>
    public static class JobTitleLogic
    {
        /// <summary>
        /// To get the list of all the job titles.
        /// </summary>
        /// <returns></returns>
        public static IList<string> GetAll()
        {
            // Returns the shared static list itself, not a copy, so any change a caller makes
            // through the IList is seen by every later caller.
            return _JobTitles;
        }

        /// <summary>
        /// This variable contains all the Job title values
        /// </summary>
        private static List<string> _JobTitles = new List<string>()
                                                     {
                                                         CmMessages.LogOut.JobTitle.Owner,
                                                         CmMessages.LogOut.JobTitle.ServiceAdvisor,
                                                         CmMessages.LogOut.JobTitle.ServiceManager,
                                                         CmMessages.LogOut.JobTitle.Technician,
                                                         CmMessages.LogOut.JobTitle.Other
                                                     };
    }
}
