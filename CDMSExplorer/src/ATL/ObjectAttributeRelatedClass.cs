/*
 * Gives two native struct layouts fixed byte sizes and hands their copy and teardown to Module1
 * helpers, passing raw pointers that the caller must keep pointing at live memory.
 */
using System.Runtime.InteropServices;
using ATL;

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public unsafe struct bm
    {
        public static unsafe void OperatorAssign(bm* target, bm* source)
        {
            Module1.ozy(target,source);
        }

        public static unsafe void Destroy(bm* target)
        {
            Module1.paw(target);
        }
    }
}

[StructLayout(LayoutKind.Sequential, Size = 824)]
unsafe struct CPPHtmlDrawer
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct _STRUCT_TAGPROP
    {
        /// <summary>
        /// Same contract as in bm: both pointers must address live instances, and all the copying
        /// is done by the Module1 call.
        /// </summary>
        public static unsafe void OperatorAssign(_STRUCT_TAGPROP* target, _STRUCT_TAGPROP* source)
        {
            Module1.qho(target,source);
        }

        public static unsafe void Destroy(_STRUCT_TAGPROP* target)
        {
            Module1.qhn(target);
        }
    }
}
