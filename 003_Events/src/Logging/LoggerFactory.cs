/*
 * Builds tagged ILogger instances whose messages go to an ILogWriter. The writer is picked when
 * each logger is created: one resolved through MvxUtils if that succeeds, otherwise a shared
 * fallback that traces through MvxTrace. Tags come from a given string, from an object's runtime
 * type, or from a Type with its generic argument names. LoggerImpl adds the level and tag to every
 * message and flattens exception chains into text. LoggerIocResolver lets an IoC container hand
 * out loggers tagged with the type that asks for one.
 */
using System;
using Cirrious.CrossCore;
using Events.Services;
using Events.Utils;
using System.Text;
using Events.IOC;


namespace Events.Logging
{
	public static class LoggerFactory
	{
		private const string DefaultTag = "default";


		/// <summary>
		/// The writer is looked up on every call, so a writer that becomes resolvable later reaches
		/// only loggers created after that point.
		/// </summary>
		private static ILogWriter GetWriter()
		{
			ILogWriter writer;
			return MvxUtils.SafeTryResolve<ILogWriter>(out writer) ? writer : _defaultWriter;
		}

		static ILogger CreateInternal (string tag)
		{
			// A null tag becomes "default", which is how CreateDefault works.
			return new LoggerImpl(tag ?? DefaultTag, GetWriter());
		}


		public static  ILogger Create(string tag)
		{
			return CreateInternal(tag);
		}

		/// <summary>
		/// Create tag from class name
		/// </summary>
		public static ILogger Create (object tagclass)
		{
			// The tag comes from the runtime type, not the declared one, and a null argument
			// throws NullReferenceException at GetType.
			return Create (tagclass.GetType (), true);
		}

		/// <summary>
		/// Create tag from class name with genericParameters
		/// </summary>
		public static ILogger Create(Type type, bool includeGenericTypes = true)
		{
			if(type == null)
				throw new ArgumentNullException("type");

			var parameters = type.GetGenericArguments();
			string addStr = string.Empty;
			// Because includeGenericTypes is part of the loop condition, false skips every
			// argument. For Dictionary<string,int> the tag becomes "Dictionary`2<String, Int32>",
			// since Type.Name keeps the arity suffix.
			for(int i=0; i<parameters.Length && includeGenericTypes; i++)
			{
				addStr += parameters[i].Name;
				if(i+1 != parameters.Length)
					addStr += ", ";
			}

			addStr = !string.IsNullOrEmpty(addStr) ? "<" + addStr + ">" : string.Empty;
			return Create(type.Name + addStr);
		}

		/// <summary>
		/// Create tag from class name with genericParameters
		/// </summary>
		public static ILogger Create<T> ()
		{
			return Create(typeof(T), true);
		}

		public static ILogger CreateDefault()
		{
			return CreateInternal(null);
		}

		static readonly ILogWriter _defaultWriter = new DefaultWriter();

		private class DefaultWriter : ILogWriter
		{
			void ILogWriter.Write(LogLevel lvl, string tag, string message)
			{
				// The level is dropped here, and every message is traced at Diagnostic level.
				Cirrious.CrossCore.Platform.MvxTrace.TaggedTrace(Cirrious.CrossCore.Platform.MvxTraceLevel.Diagnostic, tag, message);
			}
		}
	}

	/// <summary>
	/// Each overload pairs a fixed LogLevel with the tag. The format overloads run string.Format
	/// before the writer sees the message, so a bad format string throws at the call site.
	/// </summary>
	sealed class LoggerImpl : ILogger
	{
		private readonly string _tag;
		private readonly ILogWriter _writer;

		public LoggerImpl(string tag, ILogWriter writer)
		{
			this._tag = tag;
			this._writer = writer;
		}
		string ILogger.Tag { get { return _tag; }}

		void ILogger.Verbose(string message)
		{
			_writer.Write(LogLevel.Verbose, _tag, message);
		}
		void ILogger.Verbose(string format, params object[] args)
		{
			_writer.Write(LogLevel.Verbose, _tag, string.Format(format, args));
		}
		void ILogger.Debug(string message)
		{
			_writer.Write(LogLevel.Debug, _tag, message);
		}
		void ILogger.Debug(string format, params object[] args)
		{
			_writer.Write(LogLevel.Debug, _tag, string.Format(format, args));
		}
		void ILogger.Info(string message)
		{
			_writer.Write(LogLevel.Info, _tag, message);
		}
		void ILogger.Info(string format, params object[] args)
		{
			_writer.Write(LogLevel.Info, _tag, string.Format(format, args));
		}
		void ILogger.Warning(string message)
		{
			_writer.Write(LogLevel.Warning, _tag, message);
		}
		void ILogger.Warning(string format, params object[] args)
		{
			_writer.Write(LogLevel.Warning, _tag, string.Format(format, args));
		}
		void ILogger.Error(string message)
		{
			_writer.Write(LogLevel.Error, _tag, message);
		}
		void ILogger.Error(string format, params object[] args)
		{
			_writer.Write(LogLevel.Error, _tag, string.Format(format, args));
		}
		void ILogger.Error(Exception ex)
		{
			_writer.Write(LogLevel.Error, _tag, CreateMessageForException(ex)); 
		}

		void ILogger.Error(string message, Exception ex)
		{
			_writer.Write(LogLevel.Error, _tag, message + "\nException: " + CreateMessageForException(ex)); 
		}

		/// <summary>
		/// Nested inner exceptions are indented two more spaces per level and closed with brackets
		/// at the end. For A wrapping B wrapping C the result is "A: a", then a newline and "   [B:
		/// b", then a newline and "     [C: c]]". A null ex throws NullReferenceException.
		/// </summary>
		static string CreateMessageForException(Exception ex)
		{
			var internalExBuilder = new StringBuilder();
			internalExBuilder.AppendFormat("{0}: {1}", ex.GetType().FullName, ex.Message);

			Exception iex = ex.InnerException;
			int internalExCount =0;
			while (iex != null)
			{
				internalExBuilder.AppendLine();
				internalExBuilder.Append(' ', (internalExCount+1)*2);
				internalExBuilder.AppendFormat(" [{0}: {1}", iex.GetType().FullName, iex.Message);
				iex = iex.InnerException;
				internalExCount++;
			}

			if(internalExCount > 0)
				internalExBuilder.Append(']', internalExCount);

			return internalExBuilder.ToString();
		}
	}

	/// <summary>
	/// An IoC hook that returns a logger tagged with the requesting targetType's name and generic
	/// arguments. Any other requested type throws MvxIoCResolveException, and a null targetType
	/// leads to ArgumentNullException from Create.
	/// </summary>
	internal sealed class LoggerIocResolver : ICustomResolver
	{
		object ICustomResolver.Resolve(Type toResolve, Type targetType)
		{
			if(toResolve != typeof(ILogger))
				throw new Cirrious.CrossCore.Exceptions.MvxIoCResolveException("LoggerIocResolver can resolve only ILogger type"); 

			return LoggerFactory.Create(targetType, true);
		}
	}
}
