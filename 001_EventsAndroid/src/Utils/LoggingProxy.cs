/*
 * Wraps an object of type T in a remoting transparent proxy that logs each method call and its
 * result at debug level. The call is then forwarded to the wrapped instance by reflection. Create
 * is the entry point, and T must be an interface or a MarshalByRefObject for RealProxy to proxy
 * it.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using Events.Logging;
using Events.Utils;

namespace Events.Android.Utils
{
	internal sealed class LoggingProxy<T>
		: RealProxy
	{
		private static Int32 _idGenerator = 0;


		public static T Create( T instance )
		{
			return (T)new LoggingProxy<T>( instance ).GetTransparentProxy();
		}

		private readonly T _instance;
		private readonly ILogger _logger;
		/// <summary>
		/// Each proxy takes the next number from the static counter, so the first proxy logs ID 0
		/// and the next ID 1. This lets log lines from different proxies be told apart.
		/// </summary>
		private readonly Int32 _id = _idGenerator++;
		public LoggingProxy( T instance ) : base( typeof ( T ) )
		{
			_instance = instance;
			_logger = LoggerFactory.Create<T>();
		}

		public override IMessage Invoke( IMessage msg )
		{
			var callMsg = (IMethodCallMessage)msg;
			var method = (MethodInfo)callMsg.MethodBase;
			try
			{
				_logger.Debug( "ID: {0}; Invoking: `{1}'; args: '{2}'", _id, method.Name, ArrayToString( callMsg.InArgs ) );
				var result = method.Invoke( _instance, callMsg.InArgs );
				_logger.Debug( "ID: {0}; Invoked: `{1}' result: '{2}'", _id, method.Name, result );

				return new ReturnMessage( result, null, 0, callMsg.LogicalCallContext, callMsg );
			}
			catch ( Exception exception )
			{
				Console.WriteLine( "Exception: " + exception );
				// Reflection wraps exceptions from the target in TargetInvocationException.
				// Returning the inner one makes the caller see the original exception type.
				if ( exception is TargetInvocationException &&
				     exception.InnerException != null )
				{
					return new ReturnMessage( exception.InnerException, msg as IMethodCallMessage );
				}
				return new ReturnMessage( exception, msg as IMethodCallMessage );
			}
		}

		private static String ArrayToString( Object[] args )
		{
			// Formats arguments in angle brackets, with nulls shown as <null>: { 1, null, "a" }
			// becomes <1, <null>, a>, and an empty array becomes <>.
			var builder = new StringBuilder();
			builder.Append( '<' );
			for ( var index = 0; index < args.Length; index++ )
			{
			    var arg = args[index];
			    builder.Append( ( arg == null ? null : arg.ToString() ) ?? "<null>" );
				if ( index != args.Length - 1 )
				{
					builder.Append( ", " );
				}
			}
			builder.Append( '>' );

			return builder.ToString();
		}
	}
}
