/*
 * Provides assertion helpers: factories for numeric and DateTime assertion objects, plus checks
 * marked [Conditional("DEBUG")]. Calls to the marked methods, including the evaluation of their
 * arguments, are dropped from builds where the DEBUG symbol is not defined. Num and DateTime carry
 * no such attribute, so they run in every build.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using Events.EVResource;
using Events.Utils;
using System.IO;

namespace Events.Utils.Diagnostics
{
	public static class Assert
	{
		#region numeral assert support
		
		/// <summary>
		/// This private subclass only forwards the value and message to NumAssertion&lt;T&gt;'s
		/// constructor.
		/// </summary>
		private class NumAssertionImpl<T> : NumAssertion<T> where T : struct, IComparable<T>	
		{
			public NumAssertionImpl (T value, string message) : base(value, message) { }
		}

		/// <summary>
		/// The message is formatted right away, so a malformed format string throws here and not
		/// when the assertion is checked. T must be a comparable value type, such as int or double.
		/// </summary>
		public static NumAssertion<T> Num<T>(T value, string format, params object[] args) where T : struct,IComparable<T>
		{
			return new NumAssertionImpl<T>(value, string.Format(format, args));
		}
		#endregion


		#region date assert support

		public static DateTimeAssertion DateTime(DateTime dateTime)
		{
			return new DateTimeAssertion(dateTime);
		}

		#endregion


		/// <summary>
		/// Throws AssertionFalseException when the condition is false. It runs only in DEBUG
		/// builds.
		/// </summary>
		[Conditional("DEBUG")]
		static void AssertInternal(bool condition, string message)
		{
			if(!condition)
				throw new AssertionFalseException(message);
		}

		[Conditional("DEBUG")]
		public static void True(bool condition, string msg, params object[] args)
		{ 
		}

		[Conditional("DEBUG")]
		public static void True(bool condition, string msg)
		{
		}

		[Conditional("DEBUG")]
		public static void StringNotNullOrEmpty(string str, string msg)
		{
		}

		[Conditional("DEBUG")]
		public static void StringNotNullOrEmpty (string str, string msg, params object[] args)
		{
		}

		[Conditional("DEBUG")]
		public static void StringNotNullOrWhiteSpace(string str, string msg)
		{
		}

		[Conditional("DEBUG")]
		public static void StringNotNullOrWhiteSpace(string str, string msg, params object[] args)
		{
		}
		
		[Conditional("DEBUG")]
		public static void NotNull(object notNullObject, string format, params object[] args)
		{
		}
		[Conditional("DEBUG")]
		public static void NotNull(object notNullObject)
		{
		}

		[Conditional("DEBUG")]
		public static void Null(object nullObject, string format, params object[] args)
		{
		}


		[Conditional("DEBUG")]
		public static void Raise(string message)
		{
		}

		/// <summary>
		/// Both overloads are conditional, so without DEBUG even this string.Format call is
		/// skipped.
		/// </summary>
		[Conditional("DEBUG")]
		public static void Raise(string format, params object[] args)
		{
			Raise(string.Format(format, args));
		}


		[Conditional("DEBUG")]
		public static void HasAttribute<TAttribute>(object @object, string format, params object[] args) where TAttribute : Attribute
		{
		}

		[Conditional("DEBUG")]
		public static void Assignable(Type baseType, Type targetType, string format, params object[] args)
		{
		}
		
		[Conditional("DEBUG")]
		public static void Assignable<T>(Type targetType, string format, params object[] args)
		{
			Assignable(typeof(T), targetType, format, args);
		}

		[Conditional("DEBUG")]
		public static void Assignable<T>(object obj, string format, params object[] args)
		{
			// In DEBUG builds a null obj throws NullReferenceException here, before any
			// assignability check.
			Assignable(typeof(T), obj.GetType(), format, args);
		}

		[Conditional("DEBUG")]
		public static void Assignable<T>(object obj)
		{
			// The message receives the object's type name as {0} and the target type name as {1}.
			Assignable<T>(obj, "Objectt of type '{0}' not assignable to type '{1}'", obj.GetType().Name, typeof(T).Name);
		}

		[Conditional("DEBUG")]
		public static void NotExists(IResource resource, string format, params object[] args)
		{
		}

		[Conditional("DEBUG")]
		public static void NotExists(IResource resource, string msg)
		{
			// This routes to the format overload with an empty argument array.
			NotExists(resource, msg, new object[0]);
		}

		[Conditional("DEBUG")]
		public static void NotExists(IResource resource)
		{
			// resource.Name fills {0}, so a null resource throws NullReferenceException in DEBUG
			// builds.
			NotExists(resource, "Resource path '{0}' normally not exist!", resource.Name);
		}
	}
}
