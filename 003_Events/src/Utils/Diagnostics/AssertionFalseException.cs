/*
 * Sealed exception that carries only a message and adds no other state.
 */
using System;

namespace Events.Utils.Diagnostics
{
	public sealed class AssertionFalseException: Exception
	{
		public AssertionFalseException (string message) : base (message)
		{
		}
	}
}
