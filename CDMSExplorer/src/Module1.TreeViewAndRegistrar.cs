/*
 * Registry-script helpers and window handlers that work on native objects through raw pointers and
 * fixed byte offsets, storing every address as a 4-byte int. The registry part keeps a string map
 * as two parallel arrays plus a count, and provides temporary buffers that use inline storage for
 * small requests and the heap for large ones. It also wraps registry key handles, a parse buffer
 * and COM pointers, and provides a critical section whose lock and unlock do nothing. The window
 * part forwards document, property-view and tree-view messages to base handlers. Most tree-view
 * handlers first refresh an attached XML document when remoting is off; others keep a
 * back-navigation stack and show a modal progress form.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MELNOVO.CDMS.Common; 
using xml; 
using ATL; 
using System.Windows.Forms; 
using MELNOVO.CDMS.Server; 

internal partial class Module1
{
    
    /// <summary>
    /// Zeroes the three 4-byte fields of the map: key array pointer at offset 0, value array
    /// pointer at offset 4 and entry count at offset 8. Every other SimpleMap method relies on this
    /// layout, so an uninitialised map must pass through here before Add or RemoveAll touch the
    /// pointers.
    /// </summary>
    internal unsafe static SimpleStringMap* SimpleMapInit(SimpleStringMap* map)
    {
        *(int*)map = 0;
        *(int*)((byte*)map + 4) = 0;
        *(int*)((byte*)map + 8) = 0;
        return map;
    }
    
    /// <summary>
    /// The expansion vector begins with a string map, so initialising it only means initialising
    /// that map in place.
    /// </summary>
    internal unsafe static CExpansionVector* ExpansionVectorInit(CExpansionVector* vector)
    {
        SimpleMapInit((SimpleStringMap*)vector);
        return vector;
    }
    
    /// <summary>
    /// Always reports failure with a fixed negative HRESULT and never writes to ppvObject, so
    /// callers cannot obtain any interface through this object.
    /// </summary>
    internal unsafe static int RegObjectQueryInterface(CRegObject* regObject, _GUID* riid, void** ppvObject)
    {
        int result;
        int hresult = -2147467263;
        result = hresult;
        return result;
    }
    
    /// <summary>
    /// Returns a constant 1 and changes nothing. No reference count is kept, so the object's
    /// lifetime does not depend on AddRef and Release pairs.
    /// </summary>
    internal unsafe static uint RegObjectAddRef(CRegObject* regObject)
    {
        uint result;
        uint count = 1u;
        result = count;
        return result;
    }
    
    /// <summary>
    /// Returns a constant 0 and never frees the object.
    /// </summary>
    internal unsafe static uint RegObjectRelease(CRegObject* regObject)
    {
        uint result;
        uint count = 0u;
        result = count;
        return result;
    }
    
    /// <summary>
    /// Destroying a map only frees its two arrays. The strings they point to are freed by
    /// ExpansionVectorClear, so owners of heap strings must call that first.
    /// </summary>
    internal unsafe static void SimpleMapDestroy(SimpleStringMap* map)
    {
        SimpleMapRemoveAll(map);
    }
    
    /// <summary>
    /// Reads the entry count stored at offset 8.
    /// </summary>
    internal unsafe static int SimpleMapGetSize(SimpleStringMap* map)
    {
        int result;
        int size = *(int*)((byte*)map + 8);
        result = size;
        return result;
    }
    
    /// <summary>
    /// Returns the address of the key slot, not the key itself. An index outside 0 to count-1
    /// raises a native exception through RaiseAtlException with flag 1. Slots are 4 bytes apart, so
    /// index 2 yields the key array base plus 8.
    /// </summary>
    internal unsafe static char** SimpleMapGetKeyAt(SimpleStringMap* map, int nIndex)
    {
        if (nIndex < 0 || nIndex >= *(int*)((byte*)map + 8))
        {
            RaiseAtlException(3221225612u, 1u);
        }
        // Adds nIndex * 4 to the key array base held at offset 0.
        char** result = (char**)(*(int*)map + nIndex * 4);
        return result;
    }
    
    /// <summary>
    /// Frees the key and value arrays if present and zeroes their pointers and the count, leaving
    /// the map empty and reusable. It does not free the strings those arrays point to.
    /// </summary>
    internal unsafe static void SimpleMapRemoveAll(SimpleStringMap* map)
    {
        if (*(int*)map != 0)
        {
            free((void*)*(int*)map);
            *(int*)map = 0;
        }
        if (*(int*)((byte*)map + 4) != 0)
        {
            free((void*)*(int*)((byte*)map + 4));
            *(int*)((byte*)map + 4) = 0;
        }
        *(int*)((byte*)map + 8) = 0;
    }
    
    /// <summary>
    /// Frees every key and value string through FreeMemory, then releases the arrays, and always
    /// returns 0. The strings must be released first, because RemoveAll discards the arrays that
    /// hold their addresses.
    /// </summary>
    internal unsafe static int ExpansionVectorClear(CExpansionVector* vector)
    {
        int result;
        for (int index = 0; index < SimpleMapGetSize((SimpleStringMap*)vector); index++)
        {
            // GetKeyAt returns a slot address, so the slot is dereferenced to get the string
            // pointer that is freed.
            FreeMemory((void*)*(int*)SimpleMapGetKeyAt((SimpleStringMap*)vector, index));
            FreeMemory((void*)*(int*)SimpleMapGetValueAt((SimpleStringMap*)vector, index));
        }
        SimpleMapRemoveAll((SimpleStringMap*)vector);
        result = 0;
        return result;
    }
    
    /// <summary>
    /// Clears the replacement map at offset 4 between the lock and unlock calls on the critical
    /// section at offset 16. With the fake section, both calls do nothing.
    /// </summary>
    internal unsafe static int RegObjectClearReplacements(CRegObject* regObject)
    {
        int result;
        FakeCriticalSectionLock((CComFakeCriticalSection*)((byte*)regObject + 16));
        int hresult = ExpansionVectorClear((CExpansionVector*)((byte*)regObject + 4));
        FakeCriticalSectionUnlock((CComFakeCriticalSection*)((byte*)regObject + 16));
        result = hresult;
        return result;
    }
    
    /// <summary>
    /// Nothing to set up for a section that never blocks, so it always returns success.
    /// </summary>
    internal unsafe static int FakeCriticalSectionInit(CComFakeCriticalSection* criticalSection)
    {
        int result;
        int hresult = 0;
        result = hresult;
        return result;
    }
    
    /// <summary>
    /// Its only work is initialising the critical section at offset 16, and it returns that result.
    /// </summary>
    internal unsafe static int RegObjectFinalConstruct(CRegObject* regObject)
    {
        int result;
        int hresult = FakeCriticalSectionInit((CComFakeCriticalSection*)((byte*)regObject + 16));
        result = hresult;
        return result;
    }
    
    /// <summary>
    /// Reads the resource instance handle stored at offset 4 of the module.
    /// </summary>
    internal unsafe static HINSTANCE__* GetResourceInstance(CAtlBaseModule* module)
    {
        HINSTANCE__* result;
        HINSTANCE__* ptr = (HINSTANCE__*)*(int*)((byte*)module + 4);
        result = ptr;
        return result;
    }
    
    /// <summary>
    /// Copies lp into lpDest, writing each apostrophe (code 39) twice. At most destSizeInChars - 1
    /// characters are written, and a terminator always follows. A zero size writes nothing at all.
    /// For size 4 and source a'b, the output is a'' and b is dropped, because the doubled quote
    /// used the last free slots.
    /// </summary>
    internal unsafe static void EscapeSingleQuote(char* lpDest, uint destSizeInChars, char* lp)
    {
        if (destSizeInChars == 0u)
        {
            return;
        }
        uint count = 0u;
        // count tracks characters written so far, and one slot is always left for the terminator.
        while (count < destSizeInChars - 1u && *(short*)lp != 0)
        {
            *(short*)lpDest = *(short*)lp;
            lpDest = lpDest + 1;
            // The second copy of the quote is written only if it still fits, and it also counts
            // toward the limit.
            if (*(short*)lp == 39)
            {
                count += 1u;
                if (count < destSizeInChars - 1u)
                {
                    *(short*)lpDest = *(short*)lp;
                    lpDest = lpDest + 1;
                }
            }
            lp = lp + 1;
            count += 1u;
        }
        *(short*)lpDest = 0;
    }
    
    /// <summary>
    /// Copies a whole wide string, terminator included, with memcpy_s. Sizes are in bytes, so
    /// maxSize characters become maxSize * 2 bytes. Returns true only when memcpy_s returns 0,
    /// which fails if the source needs more room than the destination has.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ocscpy_s(char* dest, uint maxSize, char* src)
    {
        bool result;
        int copied;
        if (0 == memcpy_s(dest, maxSize * (uint)2, src, (uint)((ocslen(src) + 1) * 2)))
        {
            copied = 1;
        }
        else
        {
            copied = 0;
        }
        bool flag = copied != 0;
        result = flag;
        return result;
    }
    
    /// <summary>
    /// Returns the length in characters, without the terminator, as measured by lstrlenW.
    /// </summary>
    internal unsafe static int ocslen(char* x)
    {
        int result;
        int length = lstrlenW(x);
        result = length;
        return result;
    }
    
    /// <summary>
    /// The pointer holds a single heap address at offset 0, and a zero value means nothing is
    /// owned.
    /// </summary>
    internal unsafe static HeapStringPtr* HeapPtrInit(HeapStringPtr* heapPtr)
    {
        *(int*)heapPtr = 0;
        return heapPtr;
    }
    
    /// <summary>
    /// Frees the owned string and zeroes the pointer so a later free does not release the same
    /// block again.
    /// </summary>
    internal unsafe static void HeapPtrFree(HeapStringPtr* heapPtr)
    {
        FreeMemory((void*)*(int*)heapPtr);
        *(int*)heapPtr = 0;
    }
    
    internal unsafe static void HeapPtrDestroy(HeapStringPtr* heapPtr)
    {
        HeapPtrFree(heapPtr);
    }
    
    /// <summary>
    /// Overwrites the stored address without freeing the previous one, so it must only be called
    /// while the pointer is empty or already detached.
    /// </summary>
    internal unsafe static void HeapPtrAttach(HeapStringPtr* heapPtr, char* p)
    {
        *(int*)heapPtr = (int)p;
    }
    
    /// <summary>
    /// Placement form: no memory is allocated, and the caller's own storage p is returned for
    /// in-place construction.
    /// </summary>
    internal unsafe static void* PlacementNew(uint size, char** p)
    {
        void* result = p;
        return result;
    }
    
    /// <summary>
    /// The matching placement delete does nothing, because the storage belongs to the caller.
    /// </summary>
    internal unsafe static void PlacementDelete(void* memory, char** c)
    {
    }
    
    /// <summary>
    /// Copies the 4-byte string pointer out of _t into the wrapper.
    /// </summary>
    internal unsafe static SimpleStringMap.Wrapper* WrapperInit(SimpleStringMap.Wrapper* wrapper, char** _t)
    {
        *(int*)wrapper = *(int*)_t;
        return wrapper;
    }
    
    /// <summary>
    /// Grows both arrays by one slot with _recalloc, then stores the pair and increments the count.
    /// Returns 1 on success and 0 on any allocation failure. If the value array cannot grow, the
    /// key array has already been replaced by a larger block, but the count is unchanged, so no
    /// index can reach the extra slot.
    /// </summary>
    internal unsafe static int SimpleMapAdd(SimpleStringMap* map, char** key, char** val)
    {
        int result;
        char** ptr = (char**)_recalloc((void*)*(int*)map, (uint)(*(int*)((byte*)map + 8) + 1), 4u);
        if (ptr == null)
        {
            result = 0;
        }
        else
        {
            *(int*)map = (int)ptr;
            // The size uses the count before the increment. For a map holding 3 entries, both
            // arrays are resized to 4 slots of 4 bytes.
            char** ptr2 = (char**)_recalloc((void*)*(int*)((byte*)map + 4), (uint)(*(int*)((byte*)map + 8) + 1), 4u);
            if (ptr2 == null)
            {
                result = 0;
            }
            else
            {
                *(int*)((byte*)map + 4) = (int)ptr2;
                // The new pair goes at index count, the first unused slot, before count is raised
                // to include it.
                SimpleMapSetAtIndex(map, *(int*)((byte*)map + 8), key, val);
                *(int*)((byte*)map + 8) = *(int*)((byte*)map + 8) + 1;
                result = 1;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Returns the owned string and zeroes the pointer, so HeapPtrDestroy will not free it
    /// afterwards. The caller then owns the string.
    /// </summary>
    internal unsafe static char* HeapPtrDetach(HeapStringPtr* heapPtr)
    {
        char* result;
        char* ptr = (char*)*(int*)heapPtr;
        *(int*)heapPtr = 0;
        result = ptr;
        return result;
    }
    
    /// <summary>
    /// Stores the registrar object at offset 4 and clears the field at offset 0.
    /// </summary>
    internal unsafe static CRegParser* RegParserInit(CRegParser* parser, CRegObject* pRegObj)
    {
        *(int*)((byte*)parser + 4) = (int)pRegObj;
        *(int*)parser = 0;
        return parser;
    }
    
    /// <summary>
    /// The first field holds the current buffer address, and inline storage starts right after it
    /// at offset 4.
    /// </summary>
    internal unsafe static TempCharBuffer1024* TempBuffer1024Init(TempCharBuffer1024* buffer)
    {
        *(int*)buffer = 0;
        return buffer;
    }
    
    /// <summary>
    /// Frees whatever address the first field holds, with no check of its own.
    /// TempBuffer1024Destroy is what keeps the inline storage from being freed here.
    /// </summary>
    internal unsafe static void TempBuffer1024FreeHeap(TempCharBuffer1024* buffer)
    {
        CrtFree((void*)*(int*)buffer);
    }
    
    /// <summary>
    /// Frees only when the buffer is not pointing at its own inline storage at offset 4, so small
    /// allocations are never passed to CrtFree.
    /// </summary>
    internal unsafe static void TempBuffer1024Destroy(TempCharBuffer1024* buffer)
    {
        if (*(int*)buffer != (int)((byte*)buffer + 4))
        {
            TempBuffer1024FreeHeap(buffer);
        }
    }
    
    /// <summary>
    /// Allocates nBytes from the heap and throws through AtlThrow with a failure HRESULT if that
    /// returns null.
    /// </summary>
    internal unsafe static void TempBuffer1024AllocateHeap(TempCharBuffer1024* buffer, uint nBytes)
    {
        char* ptr = (char*)CrtAllocate(nBytes);
        if (ptr == null)
        {
            AtlThrow(-2147024882);
        }
        *(int*)buffer = (int)ptr;
    }
    
    /// <summary>
    /// Requests up to 1024 bytes use the inline storage, and larger ones go to the heap. The
    /// returned pointer is also stored in the first field, which Destroy later checks.
    /// </summary>
    internal unsafe static char* TempBuffer1024AllocateBytes(TempCharBuffer1024* buffer, uint nBytes)
    {
        if (nBytes > 1024u)
        {
            TempBuffer1024AllocateHeap(buffer, nBytes);
        }
        else
        {
            *(int*)buffer = (int)((byte*)buffer + 4);
        }
        char* result = (char*)*(int*)buffer;
        return result;
    }
    
    /// <summary>
    /// Converts a character count to bytes with an overflow check. 512 characters are 1024 bytes
    /// and fit inline, while 513 need 1026 bytes and go to the heap.
    /// </summary>
    internal unsafe static char* TempBuffer1024Allocate(TempCharBuffer1024* buffer, uint nElements)
    {
        char* result = TempBuffer1024AllocateBytes(buffer, MultiplyOrThrow(nElements, 2u));
        return result;
    }
    
    /// <summary>
    /// Turns the calling thread's last Win32 error into an HRESULT through HRESULT_FROM_WIN32.
    /// </summary>
    internal static int HResultFromLastError()
    {
        int result;
        uint lastError = GetLastError();
        int hresult = HRESULT_FROM_WIN32(lastError);
        result = hresult;
        return result;
    }
    
    /// <summary>
    /// Releases the parse buffer's text at offset 8 with CoTaskMemFree. After ParseBufferDetach
    /// that field is zero.
    /// </summary>
    internal unsafe static void ParseBufferDestroy(CRegParser.CParseBuffer* parseBuffer)
    {
        CoTaskMemFree((void*)*(int*)((byte*)parseBuffer + 8));
    }
    
    /// <summary>
    /// Writes the global per-user registration setting to *pbEnabled and returns 0. A null pointer
    /// returns a failure HRESULT and writes nothing.
    /// </summary>
    internal unsafe static int GetPerUserRegistration(bool* pbEnabled)
    {
        int result;
        if (pbEnabled == null)
        {
            result = -2147467261;
        }
        else
        {
            *pbEnabled = atlRegisterPerUser;
            result = 0;
        }
        return result;
    }
    
    /// <summary>
    /// Finds the first occurrence of _SubStr in _Str by passing both to WcsStrConst.
    /// </summary>
    internal unsafe static char* wcsstr(char* _Str, char* _SubStr)
    {
        char* result = WcsStrConst(_Str, _SubStr);
        return result;
    }
    
    /// <summary>
    /// Never blocks and always returns 0. Code guarded by it gets no mutual exclusion.
    /// </summary>
    internal unsafe static int FakeCriticalSectionLock(CComFakeCriticalSection* criticalSection)
    {
        return 0;
    }
    
    /// <summary>
    /// Compares keys without regard to case through lstrcmpiW, so two keys that differ only in case
    /// are treated as the same.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsEqualKey(char* k1, char* k2)
    {
        bool result;
        if (lstrcmpiW(k1, k2) == 0)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }
    
    /// <summary>
    /// Raises a native exception with no arguments. The bounds checks pass flag 1 here.
    /// </summary>
    internal unsafe static void RaiseAtlException(uint dwExceptionCode, uint dwExceptionFlags)
    {
        RaiseException(dwExceptionCode, dwExceptionFlags, 0u, 0);
    }
    
    /// <summary>
    /// Same bounds rule as GetKeyAt, but indexes the value array at offset 4 and returns the slot
    /// address.
    /// </summary>
    internal unsafe static char** SimpleMapGetValueAt(SimpleStringMap* map, int nIndex)
    {
        if (nIndex < 0 || nIndex >= *(int*)((byte*)map + 8))
        {
            RaiseAtlException(3221225612u, 1u);
        }
        char** result = (char**)(*(int*)((byte*)map + 4) + nIndex * 4);
        return result;
    }
    
    /// <summary>
    /// Returns the value string for a key, or null when SimpleMapFindKey reports -1. A null result
    /// therefore cannot tell a missing key from a key stored with a null value.
    /// </summary>
    internal unsafe static char* SimpleMapLookup(SimpleStringMap* map, char** key)
    {
        char* result;
        int index = SimpleMapFindKey(map, key);
        if (index == -1)
        {
            result = null;
        }
        else
        {
            result = (char*)*(int*)SimpleMapGetValueAt(map, index);
        }
        return result;
    }
    
    /// <summary>
    /// Counterpart of FakeCriticalSectionLock. It also does nothing and returns 0.
    /// </summary>
    internal unsafe static int FakeCriticalSectionUnlock(CComFakeCriticalSection* criticalSection)
    {
        return 0;
    }
    
    /// <summary>
    /// No conversion takes place, because source and target are both wide strings. The same pointer
    /// is returned and string_size is ignored.
    /// </summary>
    internal unsafe static char* OLE2CT_EX(char* lp, uint string_size)
    {
        char* result = lp;
        return result;
    }
    
    /// <summary>
    /// Multiplies in 64 bits so the true product is known. If it exceeds the 32-bit maximum, it
    /// returns a failure HRESULT and leaves *piResult untouched. For 65536 * 65536 the product is
    /// 4294967296, one past the maximum, so it fails.
    /// </summary>
    internal unsafe static int MultiplyChecked(uint* piResult, uint iLeft, uint iRight)
    {
        int result;
        ulong product = (ulong)iLeft * (ulong)iRight;
        if (product > 4294967295uL)
        {
            result = -2147024809;
        }
        else
        {
            *piResult = (uint)product;
            result = 0;
        }
        return result;
    }
    
    /// <summary>
    /// Appends exactly one character by calling ParseBufferAppend with a count of 1.
    /// </summary>
    internal unsafe static int ParseBufferAppendChar(CRegParser.CParseBuffer* parseBuffer, char* pch)
    {
        int result;
        int count = 1;
        result = ParseBufferAppend(parseBuffer, pch, count);
        return result;
    }
    
    /// <summary>
    /// Hands over the buffer text at offset 8 and zeroes it together with the fields at offsets 0
    /// and 4. ParseBufferDestroy then has nothing to free, so the caller becomes responsible for
    /// the returned memory.
    /// </summary>
    internal unsafe static char* ParseBufferDetach(CRegParser.CParseBuffer* parseBuffer)
    {
        char* result;
        char* ptr = (char*)*(int*)((byte*)parseBuffer + 8);
        *(int*)((byte*)parseBuffer + 8) = 0;
        *(int*)parseBuffer = 0;
        *(int*)((byte*)parseBuffer + 4) = 0;
        result = ptr;
        return result;
    }
    
    /// <summary>
    /// Deletes the named value under the open key and returns the Win32 status code unchanged.
    /// </summary>
    internal unsafe static int RegKeyDeleteValue(CRegKey* regKey, char* lpszValue)
    {
        int result;
        int status = RegDeleteValueW((HKEY__*)*(int*)regKey, lpszValue);
        result = status;
        return result;
    }
    
    /// <summary>
    /// Returns a pointer to the first ch in lpsz, or null if lpsz is null or ch does not occur. It
    /// steps with CharNextW, which advances over a whole character rather than one 16-bit unit.
    /// </summary>
    internal unsafe static char* FindChar(char* lpsz, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        char* result;
        char* ptr = null;
        if (lpsz == null)
        {
            result = null;
            return result;
        }
        while (*(short*)lpsz != 0)
        {
            if (*(short*)lpsz == ch)
            {
                ptr = lpsz;
                break;
            }
            lpsz = CharNextW(lpsz);
        }
        result = ptr;
        return result;
    }
    
    /// <summary>
    /// Writes a string value of type dwType. A null string returns Win32 code 13 without touching
    /// the registry. The byte count includes the terminator, so a 5-character string is written as
    /// 12 bytes.
    /// </summary>
    internal unsafe static int RegKeySetStringValue(CRegKey* regKey, char* pszValueName, char* pszValue, uint dwType)
    {
        int result;
        bool value;
        if (pszValue != null)
        {
            value = true;
        }
        else
        {
            value = false;
        }
        if (!value)
        {
            result = 13;
            return result;
        }
        result = RegSetValueExW((HKEY__*)*(int*)regKey, pszValueName, 0u, dwType, (byte*)pszValue, (uint)((lstrlenW(pszValue) + 1) * 2));
        return result;
    }
    
    /// <summary>
    /// Same layout as the 1024 buffer: a current-address field, then inline storage at offset 4.
    /// </summary>
    internal unsafe static TempCharBuffer256* TempBuffer256Init(TempCharBuffer256* buffer)
    {
        *(int*)buffer = 0;
        return buffer;
    }
    
    /// <summary>
    /// Frees whatever address the first field holds. TempBuffer256Destroy checks for inline storage
    /// before calling it.
    /// </summary>
    internal unsafe static void TempBuffer256FreeHeap(TempCharBuffer256* buffer)
    {
        CrtFree((void*)*(int*)buffer);
    }
    
    /// <summary>
    /// Skips freeing when the buffer is using its inline storage.
    /// </summary>
    internal unsafe static void TempBuffer256Destroy(TempCharBuffer256* buffer)
    {
        if (*(int*)buffer != (int)((byte*)buffer + 4))
        {
            TempBuffer256FreeHeap(buffer);
        }
    }
    
    /// <summary>
    /// Allocates nBytes from the heap and throws through AtlThrow if that returns null.
    /// </summary>
    internal unsafe static void TempBuffer256AllocateHeap(TempCharBuffer256* buffer, uint nBytes)
    {
        char* ptr = (char*)CrtAllocate(nBytes);
        if (ptr == null)
        {
            AtlThrow(-2147024882);
        }
        *(int*)buffer = (int)ptr;
    }
    
    /// <summary>
    /// Requests up to 256 bytes use the inline storage, and larger ones go to the heap.
    /// </summary>
    internal unsafe static char* TempBuffer256AllocateBytes(TempCharBuffer256* buffer, uint nBytes)
    {
        if (nBytes > 256u)
        {
            TempBuffer256AllocateHeap(buffer, nBytes);
        }
        else
        {
            *(int*)buffer = (int)((byte*)buffer + 4);
        }
        char* result = (char*)*(int*)buffer;
        return result;
    }
    
    /// <summary>
    /// Characters are 2 bytes, so 128 characters fit inline and 129 characters (258 bytes) go to
    /// the heap.
    /// </summary>
    internal unsafe static char* TempBuffer256Allocate(TempCharBuffer256* buffer, uint nElements)
    {
        char* result = TempBuffer256AllocateBytes(buffer, MultiplyOrThrow(nElements, 2u));
        return result;
    }
    
    /// <summary>
    /// Writes a list of strings ended by an empty string as a type 7 value. A null pointer returns
    /// code 13. The size is found by walking each string to its terminator until one of length zero
    /// is reached, and that final terminator is counted too.
    /// </summary>
    internal unsafe static int RegKeySetMultiStringValue(CRegKey* regKey, char* pszValueName, char* pszValue)
    {
        int result;
        bool value;
        if (pszValue != null)
        {
            value = true;
        }
        else
        {
            value = false;
        }
        if (!value)
        {
            result = 13;
            return result;
        }
        uint totalBytes = 0u;
        char* current = pszValue;
        uint length;
        // Each pass adds one string plus its terminator. For "ab\0c\0\0" the lengths are 3, 2 and
        // 1 characters, so 12 bytes are written, and the loop stops on the 1-character empty
        // string.
        do
        {
            length = (uint)(lstrlenW(current) + 1);
            current = current + length;
            totalBytes = totalBytes + length * 2u;
        }
        while (length != 1u);
        result = RegSetValueExW((HKEY__*)*(int*)regKey, pszValueName, 0u, 7u, (byte*)pszValue, totalBytes);
        return result;
    }
    
    /// <summary>
    /// Returns the current address, which is inline or heap depending on the last Allocate call.
    /// </summary>
    internal unsafe static char* TempBuffer256Get(TempCharBuffer256* buffer)
    {
        char* result = (char*)*(int*)buffer;
        return result;
    }
    
    /// <summary>
    /// Always returns code page 3, whatever the input.
    /// </summary>
    internal static uint GetConversionCodePage()
    {
        uint result;
        uint codePage = 3u;
        result = codePage;
        return result;
    }
    
    /// <summary>
    /// Also returns its input unchanged, since both sides are wide strings.
    /// </summary>
    internal unsafe static char* T2OLE_EX(char* lp, uint string_size)
    {
        char* result = lp;
        return result;
    }
    
    /// <summary>
    /// Byte-sized version of the temporary buffer, with the same address field and inline storage
    /// at offset 4.
    /// </summary>
    internal unsafe static TempByteBuffer256* ByteTempBufferInit(TempByteBuffer256* buffer)
    {
        *(int*)buffer = 0;
        return buffer;
    }
    
    /// <summary>
    /// Frees whatever address the first field holds. ByteTempBufferDestroy checks for inline
    /// storage first.
    /// </summary>
    internal unsafe static void ByteTempBufferFreeHeap(TempByteBuffer256* buffer)
    {
        CrtFree((void*)*(int*)buffer);
    }
    
    /// <summary>
    /// Frees only heap storage, judged by comparing the stored address with the inline area.
    /// </summary>
    internal unsafe static void ByteTempBufferDestroy(TempByteBuffer256* buffer)
    {
        if (*(int*)buffer != (int)((byte*)buffer + 4))
        {
            ByteTempBufferFreeHeap(buffer);
        }
    }
    
    /// <summary>
    /// Allocates nBytes from the heap and throws through AtlThrow on failure.
    /// </summary>
    internal unsafe static void ByteTempBufferAllocateHeap(TempByteBuffer256* buffer, uint nBytes)
    {
        byte* ptr = (byte*)CrtAllocate(nBytes);
        if (ptr == null)
        {
            AtlThrow(-2147024882);
        }
        *(int*)buffer = (int)ptr;
    }
    
    /// <summary>
    /// Up to 256 bytes stay inline, and anything larger goes to the heap.
    /// </summary>
    internal unsafe static byte* ByteTempBufferAllocateBytes(TempByteBuffer256* buffer, uint nBytes)
    {
        if (nBytes > 256u)
        {
            ByteTempBufferAllocateHeap(buffer, nBytes);
        }
        else
        {
            *(int*)buffer = (int)((byte*)buffer + 4);
        }
        byte* result = (byte*)*(int*)buffer;
        return result;
    }
    
    /// <summary>
    /// Same checked multiply as MultiplyChecked: a product above 4294967295 returns a failure
    /// HRESULT and leaves *piResult unchanged.
    /// </summary>
    internal unsafe static int MultiplyCheckedDword(uint* piResult, uint iLeft, uint iRight)
    {
        int result;
        ulong product = (ulong)iLeft * (ulong)iRight;
        if (product > 4294967295uL)
        {
            result = -2147024809;
        }
        else
        {
            *piResult = (uint)product;
            result = 0;
        }
        return result;
    }
    
    /// <summary>
    /// Elements are 1 byte each, so the element count is the byte count, still passed through the
    /// overflow check.
    /// </summary>
    internal unsafe static byte* ByteTempBufferAllocate(TempByteBuffer256* buffer, uint nElements)
    {
        byte* result = ByteTempBufferAllocateBytes(buffer, MultiplyOrThrow(nElements, 1u));
        return result;
    }
    
    /// <summary>
    /// Maps one hex digit in either case to its value: 'c' and 'C' both give 12. Any other
    /// character gives 0, so callers cannot tell an invalid digit from a real '0' by the result.
    /// </summary>
    internal static byte HexCharToByte([MarshalAs(UnmanagedType.U2)] char ch)
    {
        byte result;
        switch (ch)
        {
            case '0':
            case '1':
            case '2':
            case '3':
            case '4':
            case '5':
            case '6':
            case '7':
            case '8':
            case '9':
                result = (byte)(ch - '0');
                return result;
            case 'A':
            case 'B':
            case 'C':
            case 'D':
            case 'E':
            case 'F':
                result = (byte)(ch - 'A' + 10);
                return result;
            case 'a':
            case 'b':
            case 'c':
            case 'd':
            case 'e':
            case 'f':
                result = (byte)(ch - 'a' + 10);
                return result;
        }
        result = 0;
        return result;
    }
    
    /// <summary>
    /// Returns the buffer's current address, either inline or heap.
    /// </summary>
    internal unsafe static byte* ByteTempBufferGet(TempByteBuffer256* buffer)
    {
        byte* result = (byte*)*(int*)buffer;
        return result;
    }
    
    /// <summary>
    /// Copies up to _Count characters with wcsncpy_s and passes the error code to AfxCrtErrorCheck,
    /// which produces the return value.
    /// </summary>
    internal unsafe static int CheckedWcsncpy(char* _Dest, uint _SizeInChars, char* _Source, uint _Count)
    {
        int result = AfxCrtErrorCheck(wcsncpy_s(_Dest, _SizeInChars, _Source, _Count));
        return result;
    }
    
    /// <summary>
    /// The key handle is the first field of the wrapper.
    /// </summary>
    internal unsafe static HKEY__* RegKeyGetHandle(CRegKey* regKey)
    {
        HKEY__* result = (HKEY__*)*(int*)regKey;
        return result;
    }
    
    /// <summary>
    /// Zeroes both fields: the handle at offset 0 and a second field at offset 4.
    /// </summary>
    internal unsafe static CRegKey* RegKeyInit(CRegKey* regKey)
    {
        *(int*)regKey = 0;
        *(int*)((byte*)regKey + 4) = 0;
        return regKey;
    }
    
    /// <summary>
    /// Closes the handle only if one is open and then zeroes it, so a second call returns 0 without
    /// calling RegCloseKey again. The field at offset 4 is cleared in either case.
    /// </summary>
    internal unsafe static int RegKeyClose(CRegKey* regKey)
    {
        int result = 0;
        if (*(int*)regKey != 0)
        {
            result = RegCloseKey((HKEY__*)*(int*)regKey);
            *(int*)regKey = 0;
        }
        *(int*)((byte*)regKey + 4) = 0;
        return result;
    }
    
    /// <summary>
    /// Destroying a key wrapper closes any open handle.
    /// </summary>
    internal unsafe static void RegKeyDestroy(CRegKey* regKey)
    {
        RegKeyClose(regKey);
    }
    
    /// <summary>
    /// Zero and any code whose signed value is negative, that is with the top bit set, pass through
    /// unchanged. Other codes keep their low 16 bits and get 0x70000 and the top bit added. For 5
    /// the result is 0x80070005. For 0x12345 only 0x2345 is kept, giving 0x80072345.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x)
    {
        int result;
        uint value;
        if ((int)x <= 0)
        {
            value = x;
            result = unchecked((int)value);
            return result;
        }
        value = ((x & 65535u) | 458752u | 2147483648u);
        result = unchecked((int)value);
        return result;
    }
    
    /// <summary>
    /// Same conversion under another name.
    /// </summary>
    internal static int HResultFromWin32(uint nError)
    {
        int result = HRESULT_FROM_WIN32(nError);
        return result;
    }
    
    /// <summary>
    /// Ignores errorId and always returns the same negative HRESULT, so no caller can see which
    /// error occurred.
    /// </summary>
    internal unsafe static int RegParserGenerateError(CRegParser* parser, uint errorId)
    {
        int result;
        int hresult = -2147352567;
        result = hresult;
        return result;
    }
    
    /// <summary>
    /// Only tab, line feed, carriage return and space count as whitespace and return 1. Every other
    /// character, including other Unicode spaces, returns 0.
    /// </summary>
    internal unsafe static int RegParserIsSpace(CRegParser* parser, [MarshalAs(UnmanagedType.U2)] char ch)
    {
        int result;
        switch (ch)
        {
            case '\t':
            case '\n':
            case '\r':
            case ' ':
                result = 1;
                return result;
        }
        result = 0;
        return result;
    }
    
    /// <summary>
    /// Returns the current address, either inline or heap.
    /// </summary>
    internal unsafe static char* TempBuffer1024Get(TempCharBuffer1024* buffer)
    {
        char* result = (char*)*(int*)buffer;
        return result;
    }
    
    /// <summary>
    /// The project document's base runtime class is the plain document class.
    /// </summary>
    internal unsafe static CRuntimeClass* ProjectDocGetBaseClass()
    {
        CRuntimeClass* result = DocumentGetThisClass();
        return result;
    }
    
    internal unsafe static AFX_MSGMAP* ProjectDocGetMessageMap(CYDProjectDoc* doc)
    {
        AFX_MSGMAP* result = ProjectDocGetThisMessageMap();
        return result;
    }
    
    /// <summary>
    /// Normalises the base result to 1 or 0.
    /// </summary>
    internal unsafe static int ProjectDocOnNewDocument(CYDProjectDoc* doc)
    {
        int result;
        if (DocumentOnNewDocument((CDocument*)doc) != 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }
    
    /// <summary>
    /// Queries the archive direction but neither reads nor writes any data.
    /// </summary>
    internal unsafe static void ProjectDocSerialize(CYDProjectDoc* doc, CArchive* ar)
    {
        ArchiveIsStoring(ar);
    }
    
    /// <summary>
    /// The modified flag lives at offset 72 of the document. DocumentIsModified reads the same
    /// field.
    /// </summary>
    internal unsafe static void DocumentSetModifiedFlag(CDocument* document, int bModified)
    {
        *(int*)((byte*)document + 72) = bModified;
    }
    
    internal unsafe static int DocumentIsModified(CDocument* document)
    {
        int result;
        int modified = *(int*)((byte*)document + 72);
        result = modified;
        return result;
    }
    
    /// <summary>
    /// The property view's base runtime class is the form view.
    /// </summary>
    internal unsafe static CRuntimeClass* PropertyViewGetBaseClass()
    {
        CRuntimeClass* result = FormViewGetThisClass();
        return result;
    }
    
    /// <summary>
    /// Hands data exchange straight to the base window implementation.
    /// </summary>
    internal unsafe static void PropertyViewDoDataExchange(CYDPropertyView* view, CDataExchange* pDX)
    {
        WndDoDataExchange((CWnd*)view, pDX);
    }
    
    internal unsafe static AFX_MSGMAP* PropertyViewGetMessageMap(CYDPropertyView* view)
    {
        AFX_MSGMAP* result = PropertyViewGetThisMessageMap();
        return result;
    }
    
    /// <summary>
    /// Returns -1 only when the form view's creation fails, so the window is not created. Any other
    /// base result becomes 0.
    /// </summary>
    internal unsafe static int PropertyViewOnCreate(CYDPropertyView* view, tagCREATESTRUCTW* lpCreateStruct)
    {
        int result;
        if (FormViewOnCreate((CFormView*)view, lpCreateStruct) == -1)
        {
            result = -1;
        }
        else
        {
            result = 0;
        }
        return result;
    }
    
    /// <summary>
    /// Resizing is handled entirely by the scroll view base.
    /// </summary>
    internal unsafe static void PropertyViewOnSize(CYDPropertyView* view, uint nType, int cx, int cy)
    {
        ScrollViewOnSize((CScrollView*)view, nType, cx, cy);
    }
    
    /// <summary>
    /// The accessibility members below forward to the CWnd versions.
    /// </summary>
    internal unsafe static int FormViewAccHitTest(CFormView* view, int xLeft, int yTop, tagVARIANT* pvarChild)
    {
        int result = WndAccHitTest((CWnd*)view, xLeft, yTop, pvarChild);
        return result;
    }
    
    /// <summary>
    /// Note the different argument order: the base takes varChild first, then the four output
    /// pointers.
    /// </summary>
    internal unsafe static int FormViewAccLocation(CFormView* view, int* pxLeft, int* pyTop, int* pcxWidth, int* pcyHeight, tagVARIANT varChild)
    {
        int result = WndAccLocation((CWnd*)view, varChild, pxLeft, pyTop, pcxWidth, pcyHeight);
        return result;
    }
    
    internal unsafe static int FormViewGetAccName(CFormView* view, tagVARIANT varChild, char** pszName)
    {
        int result = WndGetAccName((CWnd*)view, varChild, pszName);
        return result;
    }
    
    internal unsafe static int FormViewGetAccChild(CFormView* view, tagVARIANT varChild, IDispatch** ppdispChild)
    {
        int result = WndGetAccChild((CWnd*)view, varChild, ppdispChild);
        return result;
    }
    
    /// <summary>
    /// Writes the child count from the base window and always returns 0.
    /// </summary>
    internal unsafe static int FormViewGetAccChildCount(CFormView* view, int* pcountChildren)
    {
        *pcountChildren = WndGetAccChildCount((CWnd*)view);
        int result = 0;
        return result;
    }
    
    /// <summary>
    /// The project tree view's base runtime class is the tree view.
    /// </summary>
    internal unsafe static CRuntimeClass* ProjectTreeViewGetBaseClass()
    {
        CRuntimeClass* result = TreeViewGetThisClass();
        return result;
    }
    
    internal unsafe static AFX_MSGMAP* ProjectTreeViewGetMessageMap(CYDTreeView* view)
    {
        AFX_MSGMAP* result = ProjectTreeViewGetThisMessageMap();
        return result;
    }
    
    /// <summary>
    /// ORs bits 0x23 into the window style at offset 32 of the create struct before the base
    /// PreCreateWindow runs, so the tree control is created with them set.
    /// </summary>
    internal unsafe static int ProjectTreeViewPreCreateWindow(CYDTreeView* view, tagCREATESTRUCTW* cs)
    {
        int* style = (int*)((byte*)cs + 32);
        *style = (*style | 35);
        int result = TreeViewPreCreateWindow((CTreeView*)view, cs);
        return result;
    }
    
    /// <summary>
    /// This and the next three handlers share one pattern: when remoting is off and an XML document
    /// is attached at offset 1604, that document is updated first, then the default window handler
    /// runs.
    /// </summary>
    internal unsafe static void ProjectTreeViewOnHScroll(CYDTreeView* view, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
    {
        if (!Global.bIsUseRemoting && *(int*)((byte*)view + 1604) != 0)
        {
            CXMLDOMDocument* pDoc = (CXMLDOMDocument*)*(int*)((byte*)view + 1604);
            XmlDocumentUpdate(pDoc);
        }
        WndOnHScroll((CWnd*)view, nSBCode, nPos, pScrollBar);
    }
    
    internal unsafe static void ProjectTreeViewOnVScroll(CYDTreeView* view, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
    {
        if (!Global.bIsUseRemoting && *(int*)((byte*)view + 1604) != 0)
        {
            CXMLDOMDocument* pDoc = (CXMLDOMDocument*)*(int*)((byte*)view + 1604);
            XmlDocumentUpdate(pDoc);
        }
        WndOnVScroll((CWnd*)view, nSBCode, nPos, pScrollBar);
    }
    
    internal unsafe static void ProjectTreeViewOnSize(CYDTreeView* view, uint nType, int cx, int cy)
    {
        if (!Global.bIsUseRemoting && *(int*)((byte*)view + 1604) != 0)
        {
            CXMLDOMDocument* pDoc = (CXMLDOMDocument*)*(int*)((byte*)view + 1604);
            XmlDocumentUpdate(pDoc);
        }
        WndOnSize((CWnd*)view, nType, cx, cy);
    }
    
    internal unsafe static int ProjectTreeViewOnMouseWheel(CYDTreeView* view, uint nFlags, short zDelta, CPoint pt)
    {
        if (!Global.bIsUseRemoting && *(int*)((byte*)view + 1604) != 0)
        {
            CXMLDOMDocument* pDoc = (CXMLDOMDocument*)*(int*)((byte*)view + 1604);
            XmlDocumentUpdate(pDoc);
        }
        int result = WndOnMouseWheel((CWnd*)view, nFlags, zDelta, pt);
        return result;
    }
    
    internal unsafe static void ComQIPtrADestroy(ComQIPtrA* ptr)
    {
        ComPtrADestroy((ComPtrA*)ptr);
    }
    
    internal unsafe static void NodeListQIPtrDestroy(NodeListQIPtr* ptr)
    {
        NodeListComPtrDestroy((NodeListComPtr*)ptr);
    }
    
    internal unsafe static void ComQIPtrCDestroy(ComQIPtrC* ptr)
    {
        ComPtrCDestroy((ComPtrC*)ptr);
    }
    
    internal unsafe static void ComPtrADestroy(ComPtrA* ptr)
    {
        ComPtrBaseADestroy((ComPtrBaseA*)ptr);
    }
    
    internal unsafe static void NodeListComPtrDestroy(NodeListComPtr* ptr)
    {
        NodeListComPtrBaseDestroy((NodeListComPtrBase*)ptr);
    }
    
    internal unsafe static void ComPtrCDestroy(ComPtrC* ptr)
    {
        ComPtrBaseCDestroy((ComPtrBaseC*)ptr);
    }
    
    /// <summary>
    /// Shows a modal progress form with the text passed in lParam and returns 0 once it closes. The
    /// uint return and single void* argument fit a thread start routine. Any form already running
    /// is asked to close through NeedClosedNow before a new one replaces it in the shared field.
    /// g_bPluginsRunning is true only while ShowDialog is blocking.
    /// </summary>
    internal unsafe static uint ShowProgressBar(void* lParam)
    {
        if (WorkFlowEvent.WFPassThreadProgressForm != null)
        {
            WorkFlowEvent.WFPassThreadProgressForm.NeedClosedNow = true;
        }
        uint result;
        AtlStringW* text = (AtlStringW*)lParam;
        WorkFlowEvent.WFPassThreadProgressForm = new FmWFStartProgress();
        WorkFlowEvent.WFPassThreadProgressForm.TxtProgress = new string(SimpleStringGetString((AtlSimpleStringW*)text));
        ((Form)WorkFlowEvent.WFPassThreadProgressForm).StartPosition = FormStartPosition.CenterScreen;
        ((Form)WorkFlowEvent.WFPassThreadProgressForm).TopMost = true;
        Global.g_bPluginsRunning = true;
        ((Form)WorkFlowEvent.WFPassThreadProgressForm).ShowDialog();
        Global.g_bPluginsRunning = false;
        result = 0u;
        return result;
    }
    
    /// <summary>
    /// After normal activation, selects again the item whose handle is stored at offset 112.
    /// </summary>
    internal unsafe static void ProjectTreeViewOnActivate(CYDTreeView* view, uint nState, CWnd* pWndOther, int bMinimized)
    {
        WndOnActivate((CWnd*)view, nState, pWndOther, bMinimized);
        CTreeCtrl* treeCtrl = TreeViewGetTreeCtrl((CTreeView*)view);
        _TREEITEM* m_hItemDragS = (_TREEITEM*)*(int*)((byte*)view + 112);
        TreeCtrlSelectItem(treeCtrl, m_hItemDragS);
    }
    
    /// <summary>
    /// Sets *pResult to 0 so the default tree processing goes ahead, then updates the attached XML
    /// document under the same remoting rule as the scroll handlers.
    /// </summary>
    internal unsafe static void ProjectTreeViewOnTreeNotify(CYDTreeView* view, tagNMHDR* pNMHDR, int* pResult)
    {
        *pResult = 0;
        if (!Global.bIsUseRemoting && *(int*)((byte*)view + 1604) != 0)
        {
            CXMLDOMDocument* pDoc = (CXMLDOMDocument*)*(int*)((byte*)view + 1604);
            XmlDocumentUpdate(pDoc);
        }
    }
    
    internal unsafe static void ProjectTreeViewOnMouseMove(CYDTreeView* view, uint nFlags, CPoint point)
    {
        WndOnMouseMove((CWnd*)view, nFlags, point);
    }
    
    internal unsafe static void ProjectTreeViewOnDragLeave(CYDTreeView* view)
    {
    }
    
    internal unsafe static void ProjectTreeViewOnEmptyHandler(CYDTreeView* view)
    {
    }
    
    /// <summary>
    /// Always returns 3 whatever the data, keys or point.
    /// </summary>
    internal unsafe static uint ProjectTreeViewOnDragOver(CYDTreeView* view, COleDataObject* pDataObject, uint dwKeyState, CPoint point)
    {
        return 3u;
    }
    
    /// <summary>
    /// Selects the parent of the item at offset 112. If that item is at root level, its parent is
    /// null and nothing is selected.
    /// </summary>
    internal unsafe static void ProjectTreeViewSelectParent(CYDTreeView* view)
    {
        _TREEITEM* ptr = TreeCtrlGetParentItem(TreeViewGetTreeCtrl((CTreeView*)view), (_TREEITEM*)*(int*)((byte*)view + 112));
        if (ptr != null)
        {
            TreeCtrlSelectItem(TreeViewGetTreeCtrl((CTreeView*)view), ptr);
        }
    }
    
    /// <summary>
    /// The top of g_stLastVisit is the current location. It is popped and discarded, then the entry
    /// below it is popped and opened with g_bFromPrevious set. Fewer than two entries means nothing
    /// is opened. With A, B, C pushed in that order, C is dropped and B is opened.
    /// </summary>
    internal unsafe static void ProjectTreeViewGoBack(CYDTreeView* view)
    {
        if (Global.g_stLastVisit.Count == 0)
        {
            return;
        }
        Global.g_stLastVisit.Pop();
        if (Global.g_stLastVisit.Count == 0)
        {
            return;
        }
        Global.g_bFromPrevious = true;
        ProjectOpen(Global.g_stLastVisit.Pop());
    }
    
    /// <summary>
    /// Records the time of the button press at offset 220 before default processing.
    /// </summary>
    internal unsafe static void ProjectTreeViewOnLButtonDown(CYDTreeView* view, uint nFlags, CPoint point)
    {
        *(int*)((byte*)view + 220) = (int)GetTickCount();
        WndOnLButtonDown((CWnd*)view, nFlags, point);
    }
    
    internal unsafe static void ProjectTreeViewOnUpdateCommandA(CYDTreeView* view, CCmdUI* pCmdUI)
    {
    }
    
    internal unsafe static void ProjectTreeViewOnUpdateCommandB(CYDTreeView* view, CCmdUI* pCmdUI)
    {
    }
    
    /// <summary>
    /// Destroys the shared menu only when one exists.
    /// </summary>
    internal unsafe static void ProjectTreeViewDestroyMenu(CYDTreeView* view)
    {
        if (ydMenu != null)
        {
            MenuDestroyMenu(ydMenu);
        }
    }
    
    internal unsafe static void ProjectTreeViewOnCommandRefresh(CYDTreeView* view)
    {
        ProjectTreeViewRefresh(view);
    }
    
    /// <summary>
    /// Opens the item whose handle is stored at offset 112.
    /// </summary>
    internal unsafe static void ProjectTreeViewOnCommandOpenItem(CYDTreeView* view)
    {
        ProjectTreeViewOpenItem(view, (_TREEITEM*)*(int*)((byte*)view + 112));
    }
    
    /// <summary>
    /// Shows the log dialog at offset 104 only if one has been created.
    /// </summary>
    internal unsafe static void ProjectTreeViewShowLogDialog(CYDTreeView* view)
    {
        if (*(int*)((byte*)view + 104) != 0)
        {
            CLogTreeDlg* pDlg = (CLogTreeDlg*)*(int*)((byte*)view + 104);
            LogTreeDlgShow(pDlg);
        }
    }
    
    /// <summary>
    /// Destroys the parameter's fields, then frees its memory only when bit 0 of flags is set. That
    /// lets the same routine serve both heap objects and objects whose storage is owned elsewhere.
    /// The pointer is returned either way.
    /// </summary>
    internal unsafe static void* AddObjFinishedParamDelete(AddObjFinishedParam* param, uint flags)
    {
        AddObjFinishedParamDestroy(param);
        if ((flags & 1u) != 0u)
        {
            @delete((void*)param);
        }
        void* result = param;
        return result;
    }
    
    /// <summary>
    /// The only member needing cleanup is the string at offset 12.
    /// </summary>
    internal unsafe static void AddObjFinishedParamDestroy(AddObjFinishedParam* param)
    {
        AtlStringDestroy((AtlStringW*)((byte*)param + 12));
    }
    
    /// <summary>
    /// Shows the wait cursor only for the length of the reload.
    /// </summary>
    internal unsafe static void ProjectTreeViewReloadWithWaitCursor(CYDTreeView* view)
    {
        CmdTargetBeginWaitCursor((CCmdTarget*)view);
        ProjectTreeViewReload(view);
        CmdTargetEndWaitCursor((CCmdTarget*)view);
    }
    
    /// <summary>
    /// Invalidates the whole view so it repaints.
    /// </summary>
    internal unsafe static void ProjectTreeViewRedraw(CYDTreeView* view)
    {
        WndInvalidate((CWnd*)view);
    }
    
    /// <summary>
    /// When the current database source asks for a full refresh, the selected item at offset 112 is
    /// copied to offset 1608 and the whole tree is refreshed instead. Otherwise, if the selection
    /// maps to a project, the project behind it, or its short form when present, is refreshed first
    /// when it has at least 100 documents. The selected tree item is refreshed in every case. A
    /// project with 99 documents skips that extra refresh.
    /// </summary>
    internal unsafe static void ProjectTreeViewRefreshSelected(CYDTreeView* view)
    {
        MELNOVO.CDMS.Server.Project project = null;
        object item = null;
        MELNOVO.CDMS.Server.DBSource dBSource = null;
        dBSource = Delegate_GetCurDBSource();
        if ((object)dBSource != null && dBSource.IsAllRefresh)
        {
            *(int*)((byte*)view + 1608) = *(int*)((byte*)view + 112);
            ProjectTreeViewRefreshAll(view);
            return;
        }
        // The tree item handle is the key into the global table that links items to server
        // objects.
        IntPtr itemHandle = (IntPtr)(*(int*)((byte*)view + 112));
        if (Global.treeHashTable.Contains(itemHandle))
        {
            item = Global.treeHashTable[itemHandle];
            Type type = item.GetType();
            // Types are compared by lower-cased full name against Global.typeProjectStr.
            if (type.FullName.ToLower() == Global.typeProjectStr)
            {
                project = (MELNOVO.CDMS.Server.Project)item;
                if ((object)project.ShortProject != null)
                {
                    project = project.ShortProject;
                }
                if (project.DocCount >= 100)
                {
                    project.Refresh();
                }
            }
        }
        ProjectTreeViewRefreshItem(view);
    }
    
    /// <summary>
    /// Message code 512, read at offset 4 of the message, is relayed to the tooltip at offset 232
    /// so it can follow the pointer. Every message then gets default pre-translation.
    /// </summary>
    internal unsafe static int ProjectTreeViewPreTranslateMessage(CYDTreeView* view, tagMSG* pMsg)
    {
        if (*(int*)((byte*)pMsg + 4) == 512)
        {
            ToolTipRelayEvent((CPPToolTip*)((byte*)view + 232), pMsg);
        }
        int result = WndPreTranslateMessage((CWnd*)view, pMsg);
        return result;
    }
    
    internal unsafe static void ProjectTreeViewOnUpdateCommandC(CYDTreeView* view, CCmdUI* pCmdUI)
    {
        try
        {
        }
        catch (Exception)
        {
        }
    }
    
    internal unsafe static void ProjectTreeViewOnUpdateCommandD(CYDTreeView* view, CCmdUI* pCmdUI)
    {
        try
        {
        }
        catch (Exception)
        {
        }
    }
    
    internal unsafe static void ProjectTreeViewOnUpdateCommandE(CYDTreeView* view, CCmdUI* pCmdUI)
    {
    }
    
    /// <summary>
    /// Returns the raw node pointer without checking for null.
    /// </summary>
    internal unsafe static IXMLDOMNode* XmlNodePtrGet(XmlNodePtr* nodePtr)
    {
        IXMLDOMNode* result = (IXMLDOMNode*)*(int*)nodePtr;
        return result;
    }
    
    /// <summary>
    /// Unlike XmlNodePtrGet, a null pointer is reported through _com_issue_error before it can be
    /// dereferenced.
    /// </summary>
    internal unsafe static IXMLDOMNode* XmlNodePtrArrow(XmlNodePtr* nodePtr)
    {
        if (*(int*)nodePtr == 0)
        {
            _com_issue_error(-2147467261);
        }
        IXMLDOMNode* result = (IXMLDOMNode*)*(int*)nodePtr;
        return result;
    }
    
    /// <summary>
    /// Returns the raw node list pointer without a null check.
    /// </summary>
    internal unsafe static IXMLDOMNodeList* XmlNodeListPtrGet(XmlNodeListPtr* nodeListPtr)
    {
        IXMLDOMNodeList* result = (IXMLDOMNodeList*)*(int*)nodeListPtr;
        return result;
    }
    
    /// <summary>
    /// The QI pointer adds no state of its own, so initialising its inner pointer is enough.
    /// </summary>
    internal unsafe static ComQIPtrA* ComQIPtrAInit(ComQIPtrA* ptr)
    {
        ComPtrAInit((ComPtrA*)ptr);
        return ptr;
    }
    
    /// <summary>
    /// Returns the stored interface pointer as is.
    /// </summary>
    internal unsafe static ComInterfaceA* ComPtrBaseAGet(ComPtrBaseA* ptr)
    {
        ComInterfaceA* result = (ComInterfaceA*)*(int*)ptr;
        return result;
    }
    
    internal unsafe static NodeListQIPtr* NodeListQIPtrInit(NodeListQIPtr* ptr)
    {
        NodeListComPtrInit((NodeListComPtr*)ptr);
        return ptr;
    }
    
    /// <summary>
    /// Assigns only when lp differs from the current pointer. Assigning the same pointer skips
    /// ComPtrAssign and simply returns the current value.
    /// </summary>
    internal unsafe static IXMLDOMNodeList* NodeListQIPtrAssign(NodeListQIPtr* ptr, IXMLDOMNodeList* lp)
    {
        IXMLDOMNodeList* result;
        if (NodeListComPtrBaseNotEqual((NodeListComPtrBase*)ptr, lp))
        {
            result = (IXMLDOMNodeList*)ComPtrAssign((IUnknown**)ptr, (IUnknown*)lp);
        }
        else
        {
            result = NodeListComPtrBaseGet((NodeListComPtrBase*)ptr);
        }
        return result;
    }
    
    /// <summary>
    /// Returns the stored pointer for member access with no null check.
    /// </summary>
    internal unsafe static NodeListInterface* NodeListComPtrBaseArrow(NodeListComPtrBase* ptr)
    {
        NodeListInterface* result = (NodeListInterface*)*(int*)ptr;
        return result;
    }
    
    /// <summary>
    /// True only when the stored pointer is zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool NodeListComPtrBaseIsNull(NodeListComPtrBase* ptr)
    {
        bool result;
        int isNull;
        if (*(int*)ptr == 0)
        {
            isNull = 1;
        }
        else
        {
            isNull = 0;
        }
        bool flag = isNull != 0;
        result = flag;
        return result;
    }
    
    /// <summary>
    /// Initialises the inner COM pointer in place and returns the same address.
    /// </summary>
    internal unsafe static ComQIPtrC* ComQIPtrCInit(ComQIPtrC* ptr)
    {
        ComPtrCInit((ComPtrC*)ptr);
        return ptr;
    }
}
