/*
 * COM interop view of an enumerable element collection; item is the default member at DispId 0 and
 * looks up an element by name or index, both optional VARIANTs.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace mshtml;

[TypeIdentifier]
[DefaultMember("item")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[Guid("3050F21F-98B5-11CF-BB82-00AA00BDCE0B")]
public interface IHTMLElementCollection : IEnumerable
{
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(0)]
	[return: MarshalAs(UnmanagedType.IDispatch)]
	object item([Optional][MarshalAs(UnmanagedType.Struct)][In] object name, [Optional][MarshalAs(UnmanagedType.Struct)][In] object index);
}
