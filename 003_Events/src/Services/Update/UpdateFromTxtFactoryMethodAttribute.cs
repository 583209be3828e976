/*
 * Marks the static method that builds an update from downloaded text. It is allowed once per
 * method and is not inherited.
 */
using System;

namespace Events.Services.Update
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    internal sealed class UpdateFromTxtFactoryMethodAttribute : Attribute
    {
        public UpdateFromTxtFactoryMethodAttribute()
            : base()
        {
        }
    }
}
