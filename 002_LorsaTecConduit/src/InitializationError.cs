/*
 * Exception type for failures while setting up, such as a configuration file that cannot be
 * parsed.
 */
using System;

namespace LorsaTec.Conduit
{
	public class InitializationError : Exception
	{
		public InitializationError()
		{
		}

		public InitializationError(string message) : base(message)
		{
		}

		public InitializationError(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
