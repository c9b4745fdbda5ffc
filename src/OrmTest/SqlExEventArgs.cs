/*
 * Event arguments that hand one SQLiteException, given to the constructor, to event handlers.
 */
using System;
using SQLite;

namespace OrmTest
{
    public class SqlExEventArgs : EventArgs
    {
        public SQLiteException SQLiteException { get; set; }
        public SqlExEventArgs(SQLiteException sqlex)
        {
            SQLiteException = sqlex;
        }
    }
}
