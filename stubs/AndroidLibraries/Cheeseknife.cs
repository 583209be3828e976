// Stand-in for Cheeseknife (Com.Lilarcor.Cheeseknife): view injection into [InjectView] fields by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Views;

namespace Com.Lilarcor.Cheeseknife
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class InjectViewAttribute : Attribute
	{
		public InjectViewAttribute(int resourceId)
		{
			ResourceId = resourceId;
		}

		public int ResourceId { get; private set; }
	}

	public static class Cheeseknife
	{
		public static void Inject(Activity parent)
		{
			Inject(parent, parent.FindViewById);
		}

		public static void Inject(object parent, View view)
		{
			Inject(parent, view.FindViewById);
		}

		/// <summary>Sets every injected field back to null, so the views can be collected.</summary>
		public static void Reset(object parent)
		{
			foreach (var field in InjectedFields(parent.GetType()))
				field.SetValue(parent, null);
		}

		/// <summary>Each [InjectView] field gets the view found under its id; a view of the wrong type fails as a cast would.</summary>
		private static void Inject(object parent, Func<int, View> findViewById)
		{
			foreach (var field in InjectedFields(parent.GetType()))
			{
				var view = findViewById(field.GetCustomAttribute<InjectViewAttribute>().ResourceId);
				if (view != null && !field.FieldType.IsInstanceOfType(view))
					throw new InvalidCastException(string.Format("View {0} cannot be injected into {1}.{2} of type {3}",
						view.GetType().FullName, parent.GetType().Name, field.Name, field.FieldType.FullName));
				field.SetValue(parent, view);
			}
		}

		private static IEnumerable<FieldInfo> InjectedFields(Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (; type != null; type = type.BaseType)
				foreach (var field in type.GetFields(flags).Where(f => f.IsDefined(typeof(InjectViewAttribute), false)))
					yield return field;
		}
	}
}
