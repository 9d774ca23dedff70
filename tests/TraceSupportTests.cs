/*
 * These tests check the process-wide trace object. The first session id opened wins, writes append
 * text that can be read back at once, Dispose releases the file, and turning tracing off stops any
 * file from being made. Every test calls Fresh first to reset the object and delete its session's
 * file.
 */
namespace JalbeTix.Tests {
	using System.IO;
	using System.Reflection;
	using Xunit;

	public class TraceSupportTests {
		// The object is one per process: each test starts from none, whatever ran before.
		private static string Fresh(bool available, string sessionId) {
			// Writing null into the private static field makes the next GetTraceSupport call build
			// a new object.
			typeof(TraceSupport).GetField("singleton", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			TraceSupport.TraceAvailable = available;
			string path = "C:\\c32\\C32Trace-" + sessionId + ".txt";
			// Deleting the file first means existence and contents come only from this test's
			// calls.
			File.Delete(path);
			return path;
		}

		[Fact]
		public void LaterCallsGetTheFirstSessionsObject() {
			string other = Fresh(true, "other");
			// The second Fresh resets the object again, so "first" is the one created.
			string path = Fresh(true, "first");
			using TraceSupport trace = TraceSupport.GetTraceSupport("first");
			Assert.Same(trace, TraceSupport.GetTraceSupport("other"));
			// The later session id is ignored, so no file is made for it.
			Assert.False(File.Exists(other));
			Assert.True(File.Exists(path));
		}

		[Fact]
		public void WritesAppendFlushedTextAndDisposeClosesTheFile() {
			string path = Fresh(true, "write");
			// Text already in the file shows the trace appends rather than truncates.
			File.WriteAllText(path, "old|");
			TraceSupport trace = TraceSupport.GetTraceSupport("write");
			string Read() {
				// Sharing ReadWrite lets the test read while the trace still holds the file open.
				using var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
				return reader.ReadToEnd();
			}
			trace.Write("a");
			Assert.Equal("old|a", Read());
			trace.Write("{0}", 1);
			Assert.Equal("old|a1", Read());
			trace.WriteLine("é");
			// A line ends with a bare "\n".
			Assert.Equal("old|a1é\n", Read());
			trace.WriteLine("{0}|{1}", 2, 3);
			Assert.Equal("old|a1é\n2|3\n", Read());
			trace.Dispose();
			// FileShare.None succeeds only if Dispose released every handle on the file.
			File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
		}

		[Fact]
		public void CallsDoNothingWhileTracingIsOff() {
			string path = Fresh(false, "off");
			TraceSupport trace = TraceSupport.GetTraceSupport("off");
			trace.Write("a");
			trace.Write("{0}", 1);
			trace.WriteLine("b");
			trace.WriteLine("{0}", 2);
			trace.Dispose();
			// With tracing off, no file is created even after Dispose.
			Assert.False(File.Exists(path));
		}
	}
}
