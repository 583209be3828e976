/*
 * A lazily created, process-wide singleton that hands out resource views over items in the
 * application bundle. The bundle provider is resolved from the Mvx container when Instance is
 * first read, so it must be registered before that. Each BundleResource remembers only a name. It
 * forwards Uri, Open and Exists to the provider on every call, so nothing is checked or opened
 * when the resource is created.
 */
using System;
using System.IO;
using Cirrious.CrossCore;
using Events.PlatformBridge;

namespace Events.EVResource
{
    public sealed class EVBundle
    {
        private readonly IBundleProvider _bundleProvider;

        private EVBundle()
        {
            _bundleProvider = Mvx.Resolve<IBundleProvider>();
        }

        public static EVBundle Instance
        {
            get
            {
                return _instanceHolder.Value;
            }
        }

        public IResource GetBundleResource(string name)
        {
            return new BundleResource(name, _bundleProvider);
        }

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode is thread-safe, so concurrent first reads of Instance
        /// still construct a single EVBundle.
        /// </summary>
        private static readonly Lazy<EVBundle> _instanceHolder = new Lazy<EVBundle>(() => new EVBundle());

        private class BundleResource : IResource
        {
            private readonly string _name;
            private readonly IBundleProvider _bundleProvider;

            public BundleResource(string name, IBundleProvider bundleProvider)
            {
                _name = name;
                _bundleProvider = bundleProvider;
            }

            #region IResource implementation

            /// <summary>
            /// The IResource members are implemented explicitly, so they can only be reached
            /// through an IResource reference, which is the type GetBundleResource returns.
            /// </summary>
            string IResource.Name
            {
                get
                {
                    return _name;
                }
            }

            Uri IResource.Uri
            {
                get
                {
                    return _bundleProvider.BundleItemUrl(_name);
                }
            }

            Stream IResource.Open()
            {
                return _bundleProvider.OpenBundleItem(_name);
            }

            bool IResource.Exists
            {
                get
                {
                    return _bundleProvider.CheckExists(_name);
                }
            }

            #endregion

            public override string ToString()
            {
                return string.Format("[BundleResource: Path={0}]", _name);
            }
        }
    }
}
