/*
 * Declares COM interop interfaces, bound by their interface IDs, for querying setup instances.
 * ISetupConfiguration hands out an IEnumSetupInstances enumerator, and the enumerator yields
 * ISetupInstance objects. Each instance reports an ID, install date, name, path, version, and a
 * localized display name and description. All the interfaces derive from IUnknown, so their
 * methods must stay in declaration order to match the COM vtable.
 */
using System;
using System.Runtime.InteropServices;

namespace DevExpress.Installers.Utils {
	[ComImport]
	[Guid("6380BCFF-41D3-4B2E-8B2E-BF8A6810C848")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface IEnumSetupInstances {
		/// <summary>
		/// Fills rgelt with up to celt instances and reports in pceltFetched how many it actually
		/// wrote; the caller supplies an array at least celt long.
		/// </summary>
		void Next([In, MarshalAs(UnmanagedType.U4)] int celt,
			[Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Interface)] ISetupInstance[] rgelt,
			[Out, MarshalAs(UnmanagedType.U4)] out int pceltFetched);
		void Skip([In, MarshalAs(UnmanagedType.U4)] int celt);
		void Reset();
		[return: MarshalAs(UnmanagedType.Interface)]
		IEnumSetupInstances Clone();
	}
	[ComImport]
	[Guid("42843719-DB4C-46C2-8E7C-64F1816EFD5B")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface ISetupConfiguration {
		[return: MarshalAs(UnmanagedType.Interface)]
		IEnumSetupInstances EnumInstances();
	}
	[ComImport]
	[Guid("B41463C3-8866-43B5-BC33-2B0676F7F42E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface ISetupInstance {
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetInstanceId();
		[return: MarshalAs(UnmanagedType.Struct)]
		System.Runtime.InteropServices.ComTypes.FILETIME GetInstallDate();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetInstallationName();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetInstallationPath();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetInstallationVersion();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDisplayName([In, MarshalAs(UnmanagedType.U4)] int lcid = 0);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDescription([In, MarshalAs(UnmanagedType.U4)] int lcid = 0);
	}
}
