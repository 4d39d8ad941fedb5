/*
 * Managed layout of the Windows shell file-information structure used in interop, plus a PathType
 * enum that sorts paths into kinds, with none set to -1.
 */
using System;
using System.Runtime.InteropServices;

namespace LanbeVex
{
    public struct SHFILEINFO
    {
        public IntPtr hIcon;                      //	: icon
        public int iIcon;                         //	: icon index
        public uint dwAttributes;               //	: SFGAO_ flags
        /// <summary>
        /// Marshalled inline as a fixed buffer of 260 characters, the shell's MAX_PATH size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public String szDisplayName;			//	: display name (or path)
        /// <summary>
        /// Marshalled inline as a fixed buffer of 80 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public String szTypeName;				//	: type name
    }

    public enum PathType
    {
        none = -1,
        local = 0,
        network = 1,
        home = 2,
        drive = 3
    }
}
