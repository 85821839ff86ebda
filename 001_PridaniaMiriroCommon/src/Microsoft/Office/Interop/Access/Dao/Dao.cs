/*
 * COM interop declarations for a small part of DAO. A Database exposes its TableDefs collection,
 * opens a table as a Recordset and can be closed, and a Recordset exposes its Fields.
 * TypeIdentifier with ComImport and the fixed Guids lets these local interfaces stand for the
 * matching type-library interfaces.
 */
namespace Microsoft.Office.Interop.Access.Dao
{
	using System;
	using System.Collections;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[DefaultMember("TableDefs"), TypeIdentifier, ComImport]
	[Guid("00000071-0000-0010-8000-00AA006D2EA4")]
	public interface Database : _DAO
	{
		/// <summary>
		/// DispId 0 makes TableDefs the COM default member, matching the DefaultMember attribute on
		/// the interface.
		/// </summary>
		[DispId(0)]
		TableDefs TableDefs { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000E)]
		void Close();
		/// <summary>
		/// Options is marshalled as a VARIANT and marked Optional, so callers may leave it out.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001F)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Recordset OpenTable([MarshalAs(UnmanagedType.BStr), In] string Name, [MarshalAs(UnmanagedType.Struct), In, Optional] object Options);
	}
	
	[Guid("00000031-0000-0010-8000-00AA006D2EA4"), ComImport, TypeIdentifier, DefaultMember("Fields")]
	public interface Recordset : _DAO
	{
		[DispId(0)]
		Fields Fields { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
		
	}

	[Guid("0000004B-0000-0010-8000-00AA006D2EA4"), DefaultMember("Item"), ComImport, TypeIdentifier]
	public interface TableDefs : _DynaCollection
	{
		/// <summary>
		/// DispId -4 is the standard COM enumeration id, and new hides the inherited GetEnumerator.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
		new IEnumerator GetEnumerator();
	}
}
