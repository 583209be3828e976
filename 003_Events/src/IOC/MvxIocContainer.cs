/*
 * An MvvmCross IoC container that changes only how constructor arguments are found. A parameter
 * whose type carries CustomResolverAttribute is produced by that attribute's resolver, and other
 * parameters go through normal resolution. Optional parameters that cannot be resolved get
 * Type.Missing, and required ones throw; values are returned in parameter order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Exceptions;
using Cirrious.CrossCore.IoC;
using Events.IOC;

namespace Events
{

	public sealed class MvxIocContainer : MvxSimpleIoCContainer
    {

		public MvxIocContainer() : base(new Cirrious.CrossCore.IoC.MvxIocOptions())
		{}

		protected override List<object> GetIoCParameterValues(Type type, ConstructorInfo firstConstructor)
		{
			var values = new List<object>();
			foreach (var parameterInfo in firstConstructor.GetParameters())
			{
				object parameterValue;
				// check for override
				var atts = parameterInfo.ParameterType.GetCustomAttributes(typeof(CustomResolverAttribute), false);
				var att = atts.FirstOrDefault() as CustomResolverAttribute;
				if (att != null)
				{
					// A fresh resolver is built for every such parameter and receives the type
					// being constructed as context.
					var resolver = Activator.CreateInstance(att.CustomResolverType) as ICustomResolver;
					parameterValue = resolver.Resolve(parameterInfo.ParameterType, type);
				}
				else if (!TryResolve(parameterInfo.ParameterType, out parameterValue))
				{
					if (parameterInfo.IsOptional)
					{
						// as default, use the missing value to get the compiler default
						parameterValue = System.Type.Missing;
					}
					else
					{
						throw new MvxIoCResolveException(
							"Failed to resolve parameter for parameter {0} of type {1} when creating {2}",
							parameterInfo.Name,
							parameterInfo.ParameterType.Name,
							type.FullName);
					}
				}

				values.Add(parameterValue);
			}
			return values;
		}
	}
}
