/*
 * Keeps a local table of fill-in-blank note templates in step with the list the server returns.
 * RefreshFromServer fetches the list through GetAdditionalNoteList and hands it to
 * ApplyDataFromServer, which replaces the stored rows. GetAll reads whatever was last stored.
 * IsRefreshing is true for the whole refresh, and IsRefreshingChanged fires each time that flag
 * changes.
 */
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using System;
using System.Collections.Generic;

namespace WellaVik.Business.Logic
{
    public static class FillInBlankOtherNoteTemplateLogic
    {
        static SqliteRepository<FillInBlankOtherNoteTemplate> _FillInBlankOtherNoteTemplateRepository =
            new SqliteRepository<FillInBlankOtherNoteTemplate>();

        private static bool _IsRefreshing;
        public static bool IsRefreshing
        {
            get
            {
                return _IsRefreshing;
            }
            private set
            {
                // Setting the same value again returns here, so listeners hear only real
                // transitions.
                if (_IsRefreshing == value)
                    return;
                _IsRefreshing = value;
                OnIsRefreshingChanged();
            }
        }

        public static event EventHandler IsRefreshingChanged;

        public static IList<FillInBlankOtherNoteTemplate> GetAll()
        {
            return _FillInBlankOtherNoteTemplateRepository.GetAll();
        }

        public static AdditionalNoteListResult GetAdditionalNoteList()
        {
            // A new client is created on every call; none is kept between refreshes.
            var cli = new CM4LibraryMobileClient();
            return cli.GetAdditionalNoteList();
        }

        /// <summary>
        /// Получить данные с сервера
        /// </summary>
        public static void RefreshFromServer()
        {
            try
            {
                IsRefreshing = true;

                var res = GetAdditionalNoteList();
                // A null reply or a null list leaves the stored templates untouched; the finally
                // block still clears IsRefreshing.
                if (res == null || res.AdditionalNoteList == null)
                    return;

                ApplyDataFromServer(res.AdditionalNoteList);
            }
            finally
            {
                IsRefreshing = false;
            }
        }


        private static void OnIsRefreshingChanged()
        {
            // A static event has no sender instance, so null is passed.
            IsRefreshingChanged?.Invoke(null, EventArgs.Empty);
        }

        private static void ApplyDataFromServer(List<RepairTypeComment> serverData)
        {
            DbContext.RunDbOperation(() =>
            {
                // The old rows are removed first, so the table holds only the latest server list
                // and OrderIndex restarts at 0.
                DbContext.DeleteAll<FillInBlankOtherNoteTemplate>();

                int i = 0;
                foreach (var serverTemplate in serverData)
                {
                    var type = FillInBlankOtherNoteTemplateType.Common;

                    if (serverTemplate is MileageComment)
                        type = FillInBlankOtherNoteTemplateType.Mileage;

                    // This check runs after the mileage check, so a comment that matches both
                    // types ends up as Plates.
                    if (serverTemplate is PlatesComment)
                        type = FillInBlankOtherNoteTemplateType.Plates;

                    var clientTemplate = new FillInBlankOtherNoteTemplate()
                    {
                        IsFillInBlank = serverTemplate.IsFillInBlank,
                        Text = serverTemplate.Text,
                        ServerTemplateId = serverTemplate.Id,
                        Type = type,
                        OrderIndex = i,
                    };

                    DbContext.Insert(clientTemplate);

                    i += 1;
                }
            });
        }
    }
}
