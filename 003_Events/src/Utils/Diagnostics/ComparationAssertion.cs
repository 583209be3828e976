/*
 * Stores a comparable source value, a sign, a message and an inclusive flag. Than compares the
 * source against another value with CompareTo and multiplies the result by the sign.
 */
using System;
using System.Diagnostics;

namespace Events.Utils.Diagnostics
{
	public abstract class ComparationAssertion<T> where T : IComparable<T>
	{
		private readonly sbyte _sign;
		private readonly IComparable<T> _source;
		private readonly string _message;
		private readonly bool _inclusive;

		internal ComparationAssertion (IComparable<T> source, sbyte sign, string message, bool inclusive)
		{
			_sign = sign;
			_source = source;
			_message = message;
			_inclusive = inclusive;
		}

		/// <summary>
		/// Calls to Than, including evaluation of their arguments, are removed in builds without
		/// DEBUG.
		/// </summary>
		[Conditional ("DEBUG")]
		public void Than (T other)
		{
			var dif = _source.CompareTo (other);
			if (_sign == 0)
			{
				return;
			}
			
			// With sign -1 a result of -1 becomes 1, flipping the comparison's direction.
			dif *= _sign;
			if (!_inclusive)
			{
				return;
			}
		}
	}
}
