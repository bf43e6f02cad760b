/*
 * Exception type for a failed connection, with optional message and inner cause.
 */
using System;

namespace LorsaTec.Conduit.Net
{
	public class ConnectionFailure : Exception
	{
		public ConnectionFailure()
		{
		}

		public ConnectionFailure(string message) : base(message)
		{
		}

		public ConnectionFailure(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
