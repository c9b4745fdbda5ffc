/*
 * Pause reason row with an integer primary key, a display name and a separate Index number.
 */
using SQLite;
using System;

namespace WellaVik.Business.DataAccess.Entities.Inspection.Other;

[Table("PauseReason")]
public class PauseReason : OrmTest.Entity
{
    [PrimaryKey]
    public int Id { get; set; }
    public string Name { get; set; }
    public int Index { get; set; }
}
