/*
 * Declares a 4-byte struct marked as a native C++ class, whose two static methods pass raw
 * pointers on to Module1.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
#pragma warning disable CS0626
namespace CDMSClient {
    /// <summary>
    /// Size reserves four bytes but no fields are declared, so the contents are never touched
    /// directly from managed code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct _bstr_t {
        /// <summary>
        /// Passes both pointers unchanged to Module1.ljk, with no null check at this level.
        /// </summary>
        [SpecialName]
        public static unsafe void qlz (_bstr_t* b, _bstr_t* c) { Module1.ljk(b, c); }
        [SpecialName]
        public static unsafe void qma (_bstr_t* b) { Module1.ljy(b); }
    }
}
#pragma warning restore CS0626
