/*
 * Starts a fluent comparison on a struct value. Each method pairs the value and message with a
 * sign (1 for greater, -1 for less, 0 for equals) and an inclusive flag, then returns a
 * ComparationAssertion whose Than takes the other operand. The nested subclass supplies a concrete
 * type, since the base is abstract.
 */
using System;

namespace Events.Utils.Diagnostics
{
	public abstract class NumAssertion<T> where T : struct, IComparable<T>
	{
		private readonly T _value;
		private readonly string _message;

		internal NumAssertion (T value, string message)
		{
			_value = value;
			_message = message;
		}

		public ComparationAssertion<T> Greater ()
		{
			// The struct is boxed to IComparable<T>, which is the type the base stores.
			return new ComparationAssertionImpl ((IComparable<T>)_value, 1, _message, false);
		}

		public ComparationAssertion<T> GreaterOrEquals ()
		{
			return new ComparationAssertionImpl ((IComparable<T>)_value, 1, _message, true);
		}

		public ComparationAssertion<T> Less ()
		{
			return new ComparationAssertionImpl ((IComparable<T>)_value, -1, _message, false);
		}

		public ComparationAssertion<T> LessOrEquals()
		{
			return new ComparationAssertionImpl ((IComparable<T>)_value, -1, _message, true);
		}

		public ComparationAssertion<T> Eqals()
		{
			// Sign 0 marks equality; for it the inclusive flag is passed as false.
			return new ComparationAssertionImpl ((IComparable<T>)_value, 0, _message, false);
		}

		/// <summary>
		/// Adds nothing but a public constructor that forwards to the base's internal one.
		/// </summary>
		private sealed class ComparationAssertionImpl: ComparationAssertion<T>
		{
			public ComparationAssertionImpl (IComparable<T> source, sbyte sign, string message, bool inclusive)
			: base(source, sign, message, inclusive)
			{
			}
		}
	}
}
