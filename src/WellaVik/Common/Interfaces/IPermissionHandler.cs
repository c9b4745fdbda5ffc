/*
 * Checks or requests a permission asynchronously, each returning a task of Boolean.
 */
using System;
using System.Threading.Tasks;

namespace WellaVik.Common.Interfaces
{
	public interface IPermissionHandler
	{
		Task<Boolean> CheckStatusAsync();
		Task<Boolean> RequestAsync();
	}
}
