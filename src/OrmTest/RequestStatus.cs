/*
 * Three numbered states for a request's progress: in progress, succeeded, not found.
 */
namespace OrmTest;

public enum RequestStatus
{
    INPROGRESS = 0,
    OK = 1,
    NOTFOUND = 2,
}
