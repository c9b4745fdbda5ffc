/*
 * Three async queries: a push key string, service availability, and notification enablement.
 */
using System;
using System.Threading.Tasks;

namespace WellaVik.Business.Logic.Push;

public interface IPushServiceInterop
{
	Task<String> GetPushKey();
	Task<Boolean> IsPushServiceAvailable();
	Task<Boolean> AreNotificationsEnabled();
}
