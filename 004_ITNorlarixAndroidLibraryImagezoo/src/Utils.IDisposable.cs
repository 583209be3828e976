using System;
using Android.Runtime;

namespace IT.Norlarix.Android.Library.Imagezoom.Utils {

	// Metadata.xml XPath interface reference: path="/api/package[@name='it.norlarix.android.library.imagezoom.utils']/interface[@name='IDisposable']"
	// The Java interface's dispose() binds to the Dispose() that every IJavaObject already has.
	[Register ("it/norlarix/android/library/imagezoom/utils/IDisposable", "", "")]
	public partial interface IDisposable : IJavaObject {
	}
}
