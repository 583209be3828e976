/*
 * Turns the server type and server mode into host names, then into full URIs.
 * HostDataSource.Create maps each of the four type and mode pairs to its own set of hosts and
 * throws for any other pair. ServerSettings joins one such set with the system settings, choosing
 * http or https each time a Uri is read. DefaultSettings is built once, on first use, from the app
 * settings resolved through the Mvx container, so IAppSettings and ISystemApplicationSettings must
 * be registered before it is first read.
 */
using System;
using Events.AppSettings;
using Events.PlatformBridge;
using Cirrious.CrossCore;


namespace Events.Services.ServerConfig
{    
    public abstract class HostDataSource
    {
        public abstract string NetworkingHost { get; }
        public abstract string BaseHost { get; }
        public abstract string BlobStorageHost { get; }

        /// <summary>
        /// Example: Production mode with a Live type gives ProductionDataSource, whose BaseHost is
        /// conferences.example; Test mode with a Staging type gives TestStagingDataSource.
        /// </summary>
        public static HostDataSource Create (ServerType type, ServerMode mode)
        {
            if (mode == ServerMode.Production && type == ServerType.Live)
            {
                return new ProductionDataSource ();
            }

            if (mode == ServerMode.Test && type == ServerType.Live )
            {
                return new TestDataSource ();
            }

            if (mode == ServerMode.Production && type == ServerType.Staging )
            {
                return new ProductionStagingDataSource();
            }

            if (mode == ServerMode.Test && type == ServerType.Staging)
            {
                return new TestStagingDataSource();
            }

            // Any ServerType or ServerMode value not matched above ends here, including values
            // cast from integers.
            throw new InvalidOperationException (string.Format ("Unknown server type/mode combination: {0} {1}", type, mode));
        }

        /// <summary>
        /// Only the server type comes from the app settings; the mode is the caller's. This lets a
        /// conference run in test mode while the configured server type still applies.
        /// </summary>
        public static HostDataSource Create (ServerMode mode)
        {
            var appSettings = Mvx.Resolve <IAppSettings>();
            return Create (appSettings.ServerType, mode);
        }
    }

    internal sealed class ProductionDataSource : HostDataSource
    {            
        public override string BaseHost
        {
            get
            {
                return "conferences.example";
            }
        }

        public override string BlobStorageHost
        {
            get
            {
                return "storage.conferences.example";
            }
        }

        public override string NetworkingHost
        {
            get
            {
                return "networking.conferences.example";
            }
        }
    }

    /// <summary>
    /// Differs from ProductionDataSource only in BaseHost; blob storage and networking use the same
    /// hosts as production.
    /// </summary>
    internal sealed class ProductionStagingDataSource : HostDataSource
    {
        public override string BaseHost
        {
            get
            {
                return "staging.conferences.example";
            }
        }

        public override string BlobStorageHost
        {
            get
            {
                return "storage.conferences.example";
            }
        }

        public override string NetworkingHost
        {
            get
            {
                return "networking.conferences.example";
            }
        }
    }

    internal sealed class TestDataSource : HostDataSource
    {
        public override string BaseHost
        {
            get
            {
                return "test.conferences.example";
            }
        }

        public override string BlobStorageHost
        {
            get
            {
                return "teststorage.conferences.example";
            }
        }

        public override string NetworkingHost
        {
            get
            {
                return "networking-test.conferences.example";
            }
        }
    }

    /// <summary>
    /// Shares its blob storage host with TestDataSource, but has its own base and networking hosts.
    /// </summary>
    internal sealed class TestStagingDataSource : HostDataSource
    {
    	public override string BaseHost
        {
            get
            {
                return "dev.conferences.example";
            }
        }

        public override string BlobStorageHost
        {
            get
            {
                return "teststorage.conferences.example";
            }
        }

        
        public override string NetworkingHost
        {
            get
            {
                return "networking-dev.conferences.example";
            }
        }
    }

    public sealed class ServerSettings
    {
        private readonly HostDataSource _dataSource;
        private readonly ISystemApplicationSettings _systemSettings;

        /// <summary>
        /// The first read resolves IAppSettings and creates the instance. Later changes to the app
        /// settings' server mode or type do not change which hosts it uses.
        /// </summary>
        public static ServerSettings DefaultSettings
        {
            get
            {
                return _defaultUris.Value;
            }
        }

        /// <summary>
        /// Each call returns a new instance, and ISystemApplicationSettings is resolved at this
        /// point.
        /// </summary>
        public static ServerSettings Create (ServerMode serverMode)
        {
            return new ServerSettings(HostDataSource.Create(serverMode),
                Mvx.Resolve<ISystemApplicationSettings>());
        }

        private ServerSettings (HostDataSource dataSource, ISystemApplicationSettings systemSettings)
        {
            _dataSource = dataSource;
            _systemSettings = systemSettings;
        }

        public Uri ApiUri
        {
            get
            {
                return CreateUri (_dataSource.BaseHost, "api/events");
            }
        }

        public Uri BaseUri
        {
            get
            {
                return CreateUri (_dataSource.BaseHost);
            }
        }

        public Uri BlobStorageUri
        {
            get
            {
                return CreateUri (_dataSource.BlobStorageHost);
            }
        }

        public Uri NetworkingUri
        {
            get
            {
                return CreateUri(_dataSource.NetworkingHost);
            }
        }

        /// <summary>
        /// Read again on every Uri access, so switching HttpsEnabled affects instances that already
        /// exist, including DefaultSettings.
        /// </summary>
        private string Scheme
        {
            get
            {
                return _systemSettings.HttpsEnabled ? "https" : "http";
            }
        }

        private Uri CreateUri (string host, string path = null)
        {
            // UriBuilder leaves the port at its default, so the resulting Uri shows no port and
            // uses the standard one for the scheme.
            var builder = new UriBuilder { Scheme = Scheme, Host = host };
            if (path != null)
            {
                builder.Path = path;
            }

            return builder.Uri;
        }

        /// <summary>
        /// Lazy in its default mode runs the factory once, even when threads race. If the factory
        /// throws, that exception is cached and thrown again on every later read.
        /// </summary>
        private static readonly Lazy<ServerSettings> _defaultUris = new Lazy<ServerSettings> (() =>
            Create(Mvx.Resolve<IAppSettings>().ServerMode));
    }  
}
