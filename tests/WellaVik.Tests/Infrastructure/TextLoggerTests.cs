/*
 * Checks the line format of a text logger subclass that appends each written line to a list. The
 * runner runs every UI, background and delayed action at once, so Lines already holds each entry
 * when Log or WarnException returns.
 */
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;
using WellaVik.Common.Utilities;
using Xunit;

namespace WellaVik.Tests.Infrastructure
{
	public class TextLoggerTests
	{
		private class InlineRunner : IBackgroundThreadRunner
		{
			public void RunOnUiThread(Action action, string caller = null) => action();
			public void RunOnBackgroundThread(Action action, string caller = null) => action();
			public void ExecuteAfterDelay(Action action, long delayMilliseconds, string caller) => action();
		}

		private class ListLogger : P2cTextLoggerBase
		{
			public readonly List<string> Lines = new List<string>();

			/// <summary>
			/// The fixed clock gives every line the same timestamp, which is what lets the first
			/// line be matched with a plain StartsWith.
			/// </summary>
			public ListLogger() : base(new JsonSerializerImplementation(), new IocHelperTests.FixedClock(), new InlineRunner())
			{
			}

			protected override void WriteLog(string log) => Lines.Add(log);
		}

		[Fact]
		public void Log_WritesOneLineWithTheSerializedArgAndTheException()
		{
			var logger = new ListLogger();

			logger.Log(LogLevel.Info, "sent", target: "Upload", arg: new { Ro = "R-17" }, result: 3, tags: LogTag.PUSH, execTimeMs: 12);
			((ILogger)logger).WarnException("failed", new TimeoutException("late"));

			Assert.StartsWith("2026-03-02T23:10:00.0000000 [Info]", logger.Lines[0]);
			// The order is tags, target, message, serialized arg, result, then execution time.
			Assert.EndsWith("tags=PUSH target=Upload sent arg={\"Ro\":\"R-17\"} result=3 ms=12", logger.Lines[0]);
			Assert.Contains("[Warning]", logger.Lines[1]);
			Assert.Contains("failed exception=System.TimeoutException: late", logger.Lines[1]);
		}
	}
}
