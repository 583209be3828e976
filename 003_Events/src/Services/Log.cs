/*
 * Static logging facade that forwards to a Logger resolved lazily from the Mvx container on first
 * use. Every overload funnels down to the string-tag form. Generic overloads pass typeof(T), Type
 * overloads pass the type's Name, and object overloads pass the instance's runtime type. Template
 * overloads format the message with StringUtils.Apply before it reaches the Logger. The class is
 * marked Obsolete in favour of injected ILogger instances or LoggerFactory.
 */
namespace Events.Services
{
	using System;
	using Cirrious.CrossCore;
	using Utils;

	[Obsolete("Use ILogger injection or LoggerFactory")]
	public static class Log
	{
		/// <summary>
		/// Lock object that guards the one-time resolution of _logger.
		/// </summary>
		private static object _lazyInitSyncCtx = new object();
		private static Logger _logger;

		/// <summary>
		/// Uses double-checked lazy initialisation. The unlocked null check avoids taking the lock
		/// once a logger is resolved. The second check inside the lock stops two threads that both
		/// saw null from resolving twice. If Mvx.Resolve throws, _logger stays null and the next
		/// call tries again.
		/// </summary>
		private static Logger Logger
		{
			get
			{
				if (_logger == null)
				{
					lock (_lazyInitSyncCtx)
					{
						if (_logger == null)
						{
							_logger = Mvx.Resolve<Logger>();
						}
					}
				}
				return _logger;

			}
		}


		#region Error

		/// <summary>
		/// The template is formatted here, so the Logger only ever receives finished messages.
		/// </summary>
		public static void Error(string tag, string templ, params object[] args)
		{
			Error(tag, Events.Utils.StringUtils.Apply(templ, args));
		}

		public static void Error(string tag, string msg)
		{
			Logger.Error(tag, msg);
		}

		/// <summary>
		/// Passes ex.ToString(), so the stack trace and inner exceptions are logged.
		/// Logger.Error(string, Exception) keeps only ex.Message.
		/// </summary>
		public static void Error(string tag, Exception ex)
		{
			Logger.Error(tag, ex.ToString());
		}

		#endregion

		#region Warning

		public static void Warning(string tag, string templ, params object[] args)
		{
			Warning(tag, Events.Utils.StringUtils.Apply(templ, args));
		}

		public static void Warning(string tag, string msg)
		{
			Logger.Warning(tag, msg);
		}


		#endregion

		#region Info

		public static void Info(string tag, string templ, params object[] args)
		{
			Info(tag, Events.Utils.StringUtils.Apply(templ, args));
		}

		public static void Info(string tag, string msg)
		{
			Logger.Info(tag, msg);
		}

		#endregion

		#region Verbose

		public static void Verbose(string tag, string templ, params object[] args)
		{
			Verbose(tag, Events.Utils.StringUtils.Apply(templ, args));
		}

		public static void Verbose(string tag, string msg)
		{
			Logger.Verbose(tag, msg);
		}

		#endregion

		#region Debug

		public static void Debug(string tag, string templ, params object[] args)
		{
			Debug(tag, Events.Utils.StringUtils.Apply(templ, args));
		}

		public static void Debug(string tag, string msg)
		{
			Logger.Debug(tag, msg);
		}

		#endregion

		#region Error

		/// <summary>
		/// Object overloads tag by the runtime type of the instance, so a call made from a subclass
		/// logs under the subclass name. A null tag throws NullReferenceException at GetType.
		/// </summary>
		public static void Error(object tag, string templ, params object[] args)
		{
			Error(tag.GetType(), templ, args);
		}

		public static void Error(object tag, string msg)
		{
			Error(tag.GetType(), msg);
		}

		public static void Error(object tag, Exception ex)
		{
			Error(tag.GetType(), ex.ToString());
		}

		#endregion

		#region Warning

		public static void Warning(object tag, string templ, params object[] args)
		{
			Warning(tag.GetType(), templ, args);
		}

		public static void Warning(object tag, string msg)
		{
			Warning(tag.GetType(), msg);
		}

		#endregion

		#region Info

		public static void Info(object tag, string templ, params object[] args)
		{
			Info(tag.GetType(), templ, args);
		}

		public static void Info(object tag, string msg)
		{
			Info(tag.GetType(), msg);
		}

		#endregion

		#region Verbose

		public static void Verbose(object tag, string templ, params object[] args)
		{
			Verbose(tag.GetType(), templ, args);
		}

		public static void Verbose(object tag, string msg)
		{
			Verbose(tag.GetType(), msg);
		}

		#endregion

		#region Debug

		public static void Debug(object tag, string templ, params object[] args)
		{
			Debug(tag.GetType(), templ, args);
		}

		public static void Debug(object tag, string msg)
		{
			Debug(tag.GetType(), msg);
		}

		#endregion

		#region Error

		/// <summary>
		/// Type overloads use Type.Name, which leaves out the namespace, so two classes with the
		/// same name in different namespaces share a tag.
		/// </summary>
		public static void Error(Type tag, string templ, params object[] args)
		{
			Error(tag.Name, templ, args);
		}

		public static void Error(Type tag, string msg)
		{
			Error(tag.Name, msg);
		}

		public static void Error(Type tag, Exception ex)
		{
			Error(tag.Name, ex.ToString());
		}

		#endregion

		#region Warning

		public static void Warning(Type tag, string templ, params object[] args)
		{
			Warning(tag.Name, templ, args);
		}

		public static void Warning(Type tag, string msg)
		{
			Warning(tag.Name, msg);
		}

		#endregion

		#region Info

		public static void Info(Type tag, string templ, params object[] args)
		{
			Info(tag.Name, templ, args);
		}

		public static void Info(Type tag, string msg)
		{
			Info(tag.Name, msg);
		}

		#endregion

		#region Verbose

		public static void Verbose(Type tag, string templ, params object[] args)
		{
			Verbose(tag.Name, templ, args);
		}

		public static void Verbose(Type tag, string msg)
		{
			Verbose(tag.Name, msg);
		}

		#endregion

		#region Debug

		public static void Debug(Type tag, string templ, params object[] args)
		{
			Debug(tag.Name, templ, args);
		}

		public static void Debug(Type tag, string msg)
		{
			Debug(tag.Name, msg);
		}

		#endregion

		#region Error

		/// <summary>
		/// Generic overloads take the tag from T and need no instance, so they can be called from
		/// static members.
		/// </summary>
		public static void Error<T>(string templ, params object[] args)
		{
			Error(typeof (T), templ, args);
		}

		public static void Error<T>(string msg)
		{
			Error(typeof (T), msg);
		}

		public static void Error<T>(Exception ex)
		{
			Error(typeof (T), ex.ToString());
		}

		#endregion

		#region Warning

		public static void Warning<T>(string templ, params object[] args)
		{
			Warning(typeof (T), templ, args);
		}

		public static void Warning<T>(string msg)
		{
			Warning(typeof (T), msg);
		}

		#endregion

		#region Info

		public static void Info<T>(string templ, params object[] args)
		{
			Info(typeof (T), templ, args);
		}

		public static void Info<T>(string msg)
		{
			Info(typeof (T), msg);
		}

		#endregion

		#region Verbose

		public static void Verbose<T>(string templ, params object[] args)
		{
			Verbose(typeof (T), templ, args);
		}

		public static void Verbose<T>(string msg)
		{
			Verbose(typeof (T), msg);
		}

		#endregion

		#region Debug

		public static void Debug<T>(string templ, params object[] args)
		{
			Debug(typeof (T), templ, args);
		}

		public static void Debug<T>(string msg)
		{
			Debug(typeof (T), msg);
		}

		#endregion
	}
}
