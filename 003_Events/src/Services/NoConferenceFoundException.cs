/*
 * Exception type that signals no conference could be found, with the three standard exception
 * constructors.
 */
namespace Events.Services
{
	using System;

	public class NoConferenceFoundException : Exception
	{
		public NoConferenceFoundException()
		{
		}

		public NoConferenceFoundException(string message)
			: base(message)
		{
		}

		public NoConferenceFoundException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
