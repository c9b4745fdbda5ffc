/*
 * Login results; Successful and WrongCredentials are aliases with the values 0 and 1.
 */
namespace WellaVik.DataContract.Api.LogIn
{
    public enum AuthenticateUserStatus
    {
        Success
        ,InvalidCredentials
        ,Successful = Success
        ,WrongCredentials = InvalidCredentials
    }
}
