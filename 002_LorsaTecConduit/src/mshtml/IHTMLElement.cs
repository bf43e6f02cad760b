/*
 * COM interop view of an HTML element that exposes attribute setting and innerHTML, each called
 * through IDispatch by its DispId.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace mshtml;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[TypeIdentifier]
[Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
public interface IHTMLElement
{
	/// <summary>
	/// The value is marshaled as a VARIANT, so strings, numbers and booleans can all be passed as
	/// the attribute value.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(-2147417611)]
	void setAttribute([MarshalAs(UnmanagedType.BStr)][In] string strAttributeName, [MarshalAs(UnmanagedType.Struct)][In] object AttributeValue, [In] int lFlags = 1);

	/// <summary>
	/// Getter and setter share one DispId, as a COM property get and put pair.
	/// </summary>
	[DispId(-2147417086)]
	string innerHTML
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-2147417086)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-2147417086)]
		[param: MarshalAs(UnmanagedType.BStr)]
		[param: In]
		set;
	}
}
