/*
 * Extension methods that return the name of the member a lambda body accesses, e.g.
 * "IsItemTouched" from () => IsItemTouched.
 */
using System;
using System.Linq.Expressions;

namespace Events.Extensions
{
	public static class PropertyExtensions
	{
		public static string GetPropertyName<T>(this Expression<Func<T>> exp)
		{
			return ((MemberExpression)exp.Body).Member.Name;
		}

		public static string GetPropertyName<TObject, TResult>(this Expression<Func<TObject, TResult>> exp)
		{
			return ((MemberExpression)exp.Body).Member.Name;
		}

		public static string GetPropertyName<TObject>(this Expression<Func<TObject, object>> exp)
		{
			Expression body = exp.Body;
			// Value-type members cast to object arrive wrapped in a Convert node, so it is
			// unwrapped; other unary nodes are rejected.
			var unary = body as UnaryExpression;
			if (unary != null)
			{
				if (unary.NodeType != ExpressionType.Convert)
				{
					throw new ArgumentException("Invalid property expression.", "exp");
				}
				body = unary.Operand;
			}
			return ((MemberExpression)body).Member.Name;
		}
	}
}
