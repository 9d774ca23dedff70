/*
 * Enables tracing, then writes the remaining arguments to the first argument's session trace.
 */
#:project ../src/JalbeTix.csproj
using JalbeTix;

TraceSupport.TraceAvailable = true;
using TraceSupport trace = TraceSupport.GetTraceSupport(args[0]);
trace.WriteLine(string.Join(" ", args[1..]));
