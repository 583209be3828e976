/*
 * Builds loaders for an update type by reflecting over it each time GetForType runs. The type's
 * UpdateAttribute supplies the remote file name and the flag that chooses the loader class. The
 * type's first declared method carrying UpdateFromTxtFactoryMethodAttribute is wrapped as the
 * function that turns downloaded text into the update. Missing metadata of either kind throws
 * during construction.
 */
using Cirrious.CrossCore;
using System;
using System.Linq;
using System.Reflection;

namespace Events.Services.Update
{
	internal sealed class UpdateLoaderFactory<TUpdate>
		where TUpdate : class, IUpdate
	{
		private readonly Func<string, TUpdate> _factoryMethod;

		private readonly string _remoteFile;

		private readonly bool _networkingApi;

		private UpdateLoaderFactory(Type updateType)
		{
			var updateTypeInfo = updateType.GetTypeInfo();

			var updateAttr = updateTypeInfo.GetCustomAttributes(typeof(UpdateAttribute), false).FirstOrDefault() as UpdateAttribute;
			if (updateAttr == null)
			{
				throw new Exception("Update type must have UpdateAttribute metadata!");
			}

			var factoryMethodAttr = updateType.GetMethods(Cirrious.CrossCore.BindingFlags.DeclaredOnly | Cirrious.CrossCore.BindingFlags.Instance | Cirrious.CrossCore.BindingFlags.Static)
													.FirstOrDefault(
														m =>
															m.GetCustomAttributes(typeof(UpdateFromTxtFactoryMethodAttribute), false)
																.Any());
			if (factoryMethodAttr == null)
			{
				throw new Exception("Update type must have factory method with UpdateFromJsonFactoryMethod or UpdateFromXmlFactoryMethod or UpdateFromTxtFactoryMethod Attribute");
			}

			_remoteFile = updateAttr.RemoteFileName;
			_networkingApi = updateAttr.NetworkingApi;
			// The factory method receives the downloaded text as its only argument, and its result
			// is cast to TUpdate.
			_factoryMethod = jsonOrXml => (TUpdate)factoryMethodAttr.Invoke(null, new object[] { jsonOrXml });
		}

		public static UpdateLoaderFactory<TUpdate> GetForType()
		{
			Type updateType = typeof(TUpdate);
			var factory = new UpdateLoaderFactory<TUpdate>(updateType);
			return factory;
		}

		public UpdateLoader<TUpdate> CreateLoader(ConferenceContext context)
		{
			// NetworkingApi true selects NetworkingUpdateLoader, otherwise GenericUpdateLoader;
			// both receive the same file name and factory.
			var loader = _networkingApi
				? (UpdateLoader<TUpdate>)new NetworkingUpdateLoader<TUpdate>(context, _remoteFile, _factoryMethod)
				: new GenericUpdateLoader<TUpdate>(context, _remoteFile, _factoryMethod);

			return loader;
		}
	}
}
