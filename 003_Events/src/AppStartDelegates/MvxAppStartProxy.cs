using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;

namespace Events.AppStartDelegates
{
	/// <summary>
	/// A lazy proxy for the appstart diferent implementations.
	/// </summary>
	/// <typeparam name="T">An actual appstart type.</typeparam>
	internal sealed class MvxAppStartProxy<T> : IMvxAppStart
		where T : IMvxAppStart
	{
		#region IMvxAppStart implementation

		/// <summary>
		/// A new instance of T is built through the container on each Start, so its dependencies
		/// are resolved at that point.
		/// </summary>
		void IMvxAppStart.Start(object hint)
		{
			Mvx.IocConstruct<T>().Start(hint);
		}

		#endregion
	}
}
