/*
 * One asynchronous push setup call that resolves to a string.
 */
using System;
using System.Threading.Tasks;

namespace WellaVik.Business.Logic.Push;

public interface IPushService
{
	Task<String> InitPush();
}
