/*
 * Writes trace text to a per-session UTF-8 file through one shared instance, and only while the
 * static TraceAvailable flag is true. The flag must be true before the first GetTraceSupport call,
 * because only the constructor opens the writer.
 */
namespace JalbeTix { 
	using System;
	using System.IO;
	using System.Text;

	public class TraceSupport : IDisposable {
		private static TraceSupport singleton = null;

		public static bool TraceAvailable = false;
		private TextWriter TraceWriter;

		private TraceSupport(string sessionId) {
			if(TraceAvailable) {
				// The true argument appends to an existing file.
				TraceWriter = TextWriter.Synchronized(new StreamWriter("C:\\c32\\C32Trace-" + sessionId + ".txt", true, Encoding.UTF8));
			}
		}

		/// <summary>
		/// Later calls get the first instance, ignoring their sessionId.
		/// </summary>
		public static TraceSupport GetTraceSupport(string sessionId) {
			if(singleton == null) {
				singleton = new TraceSupport(sessionId);
			}

			return singleton;
		}

		~TraceSupport() {
			Dispose(false);
		}

		public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

		/// <summary>
		/// The finalizer passes false, so only an explicit Dispose call closes the writer.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
            if(disposing) {
				if(TraceAvailable) {
					TraceWriter.Close();
					TraceWriter.Dispose();
				}
            }
        }

		public void Write(string text) {
			if(TraceAvailable) {
				TraceWriter.Write(text);
				// Flushing after each write keeps the file current.
				TraceWriter.Flush();
			}
		}

		public void Write(string text, params object[] values) {
			if(TraceAvailable) {
				TraceWriter.Write(text, values);
				TraceWriter.Flush();
			}
		}

		public void WriteLine(string text) {
			if(TraceAvailable) {
				TraceWriter.WriteLine(text);
				TraceWriter.Flush();
			}
		}

		public void WriteLine(string text, params object[] values) {
			if(TraceAvailable) {
				TraceWriter.WriteLine(text, values);
				TraceWriter.Flush();
			}
		}
	}
}
