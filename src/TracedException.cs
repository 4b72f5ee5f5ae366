/*
 * Gives a wrapped error text whose stack trace starts with a looked-up header line.
 */
using System;

internal sealed class TracedException : Exception {

    public TracedException(string message, Exception inner) : base(message, inner) {
    }

    public override string StackTrace {
        // If the exception was never thrown, base.StackTrace is null, so only the header and blank
        // line remain.
        get { return StringResolver.ResolveString(1518577552) + Environment.NewLine + Environment.NewLine + base.StackTrace; }
    }

    public override string ToString() {
        // Unlike the default ToString, this omits the inner exception's text.
        return base.Message + Environment.NewLine + Environment.NewLine + this.StackTrace;
    }
}
