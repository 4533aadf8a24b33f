/*
 * Low-level helpers that manage raw 32-bit memory layouts for the Anl code: buffers kept as three
 * words (begin, end, capacity end), self-linked tree head nodes, GCHandle slots and a progress
 * counter. Each typed allocator first checks its count against the largest value whose byte size
 * fits in a uint. Requests of 4096 bytes or more then go to tk, which returns a 32-byte aligned
 * address with the raw block address stored just before it; smaller requests go to @new, and zero
 * bytes give null. Builders such as xc, xm, zz and aaw set up a buffer's three words, growth
 * helpers such as xn and yq choose a new capacity, and vt, vu and the memmove copies fill the
 * buffer. Release routines walk a range or a tree and pass each element or node to its own
 * releaser, while GCHandle slots hold a live handle from ur until uq frees it and writes 0.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Passes the address of sf to _atexit_m as an unmanaged function pointer; sf itself is not
    /// called here.
    /// </summary>
    internal unsafe static void se()
    {
        _atexit_m((delegate*<void>)&sf);
    }

    internal unsafe static void sg(PtDate* n)
    {
    }

    internal unsafe static void sh(PtDateTime* n)
    {
    }

    /// <summary>
    /// Ignores n and returns a fixed count.
    /// </summary>
    internal unsafe static uint ss(std.ar* n)
    {
        return 2147483646u;
    }

    internal unsafe static void sx(std.az* n)
    {
    }

    internal unsafe static void sy(std.ba* n)
    {
    }

    internal unsafe static void tb(std.bb._Bxty* n)
    {
    }

    internal unsafe static void te(std.bc._Bxty* n)
    {
    }

    /// <summary>
    /// Allocates room for _Count 2-byte chars, so the byte size is twice the count.
    /// </summary>
    internal unsafe static char* th(std.ax* n, uint _Count)
    {
        // 2147483647 * 2 = 4,294,967,294 is the largest byte size this can produce within a uint,
        // so larger counts reach sp before the multiplication.
        if (_Count > 2147483647u)
        {
            sp();
        }

        uint num = _Count * 2u;
        void* ptr;
        // Byte sizes of 4096 or more use tk's aligned block, smaller nonzero sizes go straight to
        // @new, and zero yields null with no allocation; for example, 3000 chars is 6000 bytes and
        // takes the tk path.
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (char*)ptr;
    }

    internal unsafe static uint tj(std.aq* n)
    {
        return 2147483647u;
    }

    internal unsafe static void* tk(uint _Bytes)
    {
        // The 35 extra bytes cover up to 31 bytes of alignment slack plus the 4-byte word written
        // before the result.
        uint size = _Bytes + 35u;
        // If adding 35 wrapped past the uint limit, size is no larger than _Bytes, so requests
        // within 35 of the limit reach sp.
        if (size <= _Bytes)
        {
            sp();
        }

        uint num = (uint)@new(size);
        if (num != 0)
        {
            // Rounding num + 35 down to a multiple of 32 leaves at least 4 bytes before the result
            // and _Bytes after it; for example, a block at 0x1000 gives 0x1020, and 0x1000 is
            // stored at 0x101C.
            void* ptr2 = (void*)((num + 35u) & 0xFFFFFFE0u);
            *(int*)((byte*)ptr2 - 4) = (int)num;
            return ptr2;
        }

        // Reached only when @new returned 0; the null result follows this call.
        _invalid_parameter_noinfo_noreturn();
        return null;
    }

    /// <summary>
    /// Walks the list whose first node address is the first word of aAufteilungKost, releasing the
    /// Fibu_KostAufteilung each node holds at byte offset 8.
    /// </summary>
    internal unsafe static void tr(TAutomatBuchungen.Buchung* n, TPtrList* aAufteilungKost)
    {
        void* ptr = (void*)*(int*)aAufteilungKost;
        if (ptr != null)
        {
            do
            {
                void* ptr2 = ptr;
                // The next link is read before the payload is released, so the walk does not rely
                // on anything delete changes.
                ptr = (void*)*(int*)ptr;
                Fibu_KostAufteilung* ptr3 = (Fibu_KostAufteilung*)*(int*)((byte*)ptr2 + 8);
                if (ptr3 != null)
                {
                    // amc receives the object first, then its 40 bytes go to delete; nodes with a
                    // null payload are skipped, and the list links are not changed.
                    amc((KontoNummer*)ptr3);
                    delete((void*)ptr3, 40u);
                }
            }
            while (ptr != null);
        }
    }

    /// <summary>
    /// Reads the pointer stored in the word at byte offset 28 of n, without copying or checking it.
    /// </summary>
    internal unsafe static AnlAfA* tu(ANL.TAnlAfA* n)
    {
        return (AnlAfA*)*(int*)((byte*)n + 28);
    }

    internal unsafe static void tx(ANL.TAnlBuchSchlItem* n)
    {
        // Only the PtString at byte offset 16 is passed to age; the rest of the item is left as it
        // is.
        age((PtString*)((byte*)n + 16));
    }

    /// <summary>
    /// Passes the same address under two pointer types, so vn sees n as both its object and its
    /// allocator argument; ua and ub do the same with vp and vk.
    /// </summary>
    internal unsafe static void tz(std.cn* n)
    {
        vn((std.dp*)n, (std.dq*)n);
    }

    internal unsafe static void ua(std.cp* n)
    {
        vp((std.ds*)n, (std.dt*)n);
    }

    internal unsafe static void ub(std.cr* n)
    {
        vk((std.dl*)n, (std.dm*)n);
    }

    /// <summary>
    /// Copies every member of one 136-byte Fibu_KZGUID record into another, member by member, and
    /// returns the destination.
    /// </summary>
    internal unsafe static Fibu_KZGUID* ue(Fibu_KZGUID* n, Fibu_KZGUID* A_0)
    {
        // alq copies the KontoNummer parts at offsets 0 and 32; the ints, doubles and byte between
        // them are copied as raw values.
        alq((KontoNummer*)n, (KontoNummer*)A_0);
        *(int*)((byte*)n + 24) = *(int*)((byte*)A_0 + 24);
        alq((KontoNummer*)((byte*)n + 32), (KontoNummer*)((byte*)A_0 + 32));
        *(int*)((byte*)n + 56) = *(int*)((byte*)A_0 + 56);
        *(double*)((byte*)n + 64) = *(double*)((byte*)A_0 + 64);
        *(byte*)((byte*)n + 72) = *(byte*)((byte*)A_0 + 72);
        *(double*)((byte*)n + 80) = *(double*)((byte*)A_0 + 80);
        // The Key, AdGUID and PtString members go through alw, alt and agf rather than a raw word
        // copy.
        alw((Key*)((byte*)n + 88), (Key*)((byte*)A_0 + 88));
        alt((AdGUID*)((byte*)n + 104), (AdGUID*)((byte*)A_0 + 104));
        agf((PtString*)((byte*)n + 120), (PtString*)((byte*)A_0 + 120));
        *(int*)((byte*)n + 128) = *(int*)((byte*)A_0 + 128);
        return n;
    }

    internal unsafe static void uf(std.cu* n)
    {
        uu(n);
    }

    /// <summary>
    /// Builds n as an empty three-word buffer, with begin, end and capacity end all 0, before vh
    /// fills it from _Right's begin and end.
    /// </summary>
    [SpecialName]
    internal unsafe static std.cu* ug(std.cu* n, std.cu* _Right)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        *(int*)((byte*)n + 8) = 0;
        std.cu* ptr = (std.cu*)((byte*)_Right + 4);
        // The count is _Right's byte span divided by 4, one pointer per element; for example, a
        // 12-byte span gives 3.
        vh(n, (uint)((*(int*)ptr - *(int*)_Right) >> 2), (ANL.TAnlAbstimmFibuDiffLine***)_Right, (ANL.TAnlAbstimmFibuDiffLine***)ptr);
        return n;
    }

    internal unsafe static void uh(std.cs* n)
    {
        uw(n);
    }

    internal unsafe static void ui(std.co* n)
    {
        uy(n);
    }

    /// <summary>
    /// Clears both words, then stores the self-linked head node from wd in the first word; the
    /// second word stays 0.
    /// </summary>
    internal unsafe static std.cp* uj(std.cp* n)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        *(int*)n = (int)wd((std.dt*)n);
        return n;
    }

    /// <summary>
    /// Copies only the first word of n into o and returns o.
    /// </summary>
    internal unsafe static std.cw* uk(std.de* n, std.cw* o)
    {
        *(int*)o = *(int*)n;
        return o;
    }

    internal unsafe static void ul(std.dh* n)
    {
        va(n);
    }

    /// <summary>
    /// Assigning a buffer to itself returns at once, so vt never reads elements it is overwriting.
    /// </summary>
    internal unsafe static std.cq* um(std.cq* n, std.cq* _Right)
    {
        if (n == _Right)
        {
            return n;
        }

        int num = *(int*)_Right;
        // The element count is the byte span divided by 136, the stride every Fibu_KZGUID loop in
        // this file uses; for example, a 408-byte span is 3 elements.
        vt(n, (Fibu_KZGUID*)num, (uint)((*(int*)((byte*)_Right + 4) - num) / 136));
        return n;
    }

    internal unsafe static void un(std.cq* n)
    {
        vb(n);
    }

    /// <summary>
    /// Copy-constructs a Fibu_KZGUID buffer: n starts as three zero words, then vv receives the
    /// element count (the span divided by 136) and _Right's begin and end.
    /// </summary>
    [SpecialName]
    internal unsafe static std.cq* uo(std.cq* n, std.cq* _Right)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        *(int*)((byte*)n + 8) = 0;
        std.cq* ptr = (std.cq*)((byte*)_Right + 4);
        vv(n, (uint)((*(int*)ptr - *(int*)_Right) / 136), (Fibu_KZGUID**)_Right, (Fibu_KZGUID**)ptr);
        return n;
    }

    /// <summary>
    /// The first word of n holds a GCHandle in IntPtr form, stored as 32 bits by ur.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static IntPtr up(di* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        GCHandle gCHandle = (GCHandle)intPtr;
        // Target is the object the handle keeps alive, and the cast unboxes it back to an IntPtr.
        return (IntPtr)gCHandle.Target;
    }

    /// <summary>
    /// Frees the GCHandle stored in n and writes 0 over the slot; the slot must hold a handle that
    /// has not been freed yet.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void uq(di* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(int*)n = 0;
    }

    /// <summary>
    /// Makes n refer to the same object as r through a new handle rather than sharing r's handle.
    /// </summary>
    [SpecialName]
    internal unsafe static di* ur(di* n, di* r)
    {
        IntPtr intPtr = new IntPtr(*(int*)r);
        IntPtr intPtr2;
        GCHandle gCHandle = (GCHandle)intPtr;
        // GCHandle.Alloc creates a second, independent Normal handle, so n and r must each be
        // released through uq.
        intPtr2 = (IntPtr)GCHandle.Alloc(gCHandle.Target);
        *(int*)n = (int)intPtr2.ToPointer();
        return n;
    }

    /// <summary>
    /// Frees every handle between begin and end, then empties the buffer.
    /// </summary>
    internal unsafe static void us(std.ca* n)
    {
        uint first = (uint)*(int*)n;
        uint last = (uint)*(int*)((byte*)n + 4);
        if (first != last)
        {
            di* ptr3 = (di*)first;
            if (ptr3 != (di*)last)
            {
                do
                {
                    uq(ptr3);
                    ptr3 = (di*)((byte*)ptr3 + 4);
                }
                while (ptr3 != (di*)last);
            }

            *(int*)((byte*)n + 4) = *(int*)n;
        }
    }

    /// <summary>
    /// Stores only _Parg; _Pvector is not used, and uv behaves the same way.
    /// </summary>
    internal unsafe static std.cy* ut(std.cy* n, ANL.TAnlAbstimmFibuDiffLine** _Parg, std._Container_base0* _Pvector)
    {
        *(int*)n = (int)_Parg;
        return n;
    }

    internal unsafe static std.cz* uv(std.cz* n, ANL.TAnlAbstimmFibuDiffLine.eDiffType* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)n = (int)_Parg;
        return n;
    }

    /// <summary>
    /// Same setup as uj, with the head node coming from wb; uz does the same with wc.
    /// </summary>
    internal unsafe static std.da* ux(std.da* n, std.dn* _Parg)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        *(int*)n = (int)wb((std.dm*)n);
        return n;
    }

    internal unsafe static std.db* uz(std.db* n, std.dr* _Parg)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        *(int*)n = (int)wc((std.dq*)n);
        return n;
    }

    /// <summary>
    /// Replaces the contents of the 136-byte element buffer n with _Newsize elements read from
    /// _First, choosing one of three cases by capacity and current size.
    /// </summary>
    internal unsafe static void vt(std.cq* n, Fibu_KZGUID* _First, uint _Newsize)
    {
        int num = *(int*)n;
        // Case 1: the new size is larger than the capacity computed from the word at offset 8.
        if (_Newsize > (uint)((*(int*)((byte*)n + 8) - num) / 136))
        {
            // Begin is read again after ws rather than reusing num, and yg builds all _Newsize
            // elements from there; its result becomes the new end.
            ws(n, _Newsize);
            int n2 = *(int*)n;
            *(int*)((byte*)n + 4) = yg(_First, _Newsize, n2, (std.du*)n);
            return;
        }

        // Case 2: the capacity is large enough, and num3 is the current element count.
        int num2 = *(int*)((byte*)n + 4);
        uint num3 = (uint)((num2 - num) / 136);
        // For example, with capacity 10, 4 elements and _Newsize 6, ue overwrites the 4 existing
        // elements and yg adds the remaining 2.
        if (_Newsize > num3)
        {
            Fibu_KZGUID* num4 = (Fibu_KZGUID*)num;
            if (num4 != (Fibu_KZGUID*)num2)
            {
                do
                {
                    ue(num4, _First);
                    num4 = (Fibu_KZGUID*)((byte*)num4 + 136);
                    _First = (Fibu_KZGUID*)((byte*)_First + 136);
                }
                while (num4 != (Fibu_KZGUID*)*(int*)((byte*)n + 4));
            }

            // The remaining _Newsize - num3 elements are built past the old end by yg, starting
            // where _First has advanced to.
            int num5 = *(int*)((byte*)n + 4);
            *(int*)((byte*)n + 4) = yg(_First, _Newsize - num3, num5, (std.du*)n);
            return;
        }

        // Case 3, which covers a smaller or equal size: num6 is the new end, begin + _Newsize *
        // 136 bytes; for example, 2 elements end 272 bytes after begin.
        Fibu_KZGUID* num6 = (Fibu_KZGUID*)((int)(_Newsize * 136u) + num);
        Fibu_KZGUID* num7 = (Fibu_KZGUID*)num;
        Fibu_KZGUID* source = _First;
        uint num8 = _Newsize;
        if (_Newsize != 0)
        {
            do
            {
                // The first _Newsize existing elements are overwritten in place by ue.
                ue(num7, source);
                num7 = (Fibu_KZGUID*)((byte*)num7 + 136);
                source = (Fibu_KZGUID*)((byte*)source + 136);
                num8 -= 1u;
            }
            while (num8 != 0);
        }

        // Elements from the new end up to the old end are each passed to ty, and then the end word
        // drops to num6.
        Fibu_KZGUID* end = (Fibu_KZGUID*)*(int*)((byte*)n + 4);
        Fibu_KZGUID* num9 = num6;
        if (num6 != end)
        {
            do
            {
                ty(num9);
                num9 = (Fibu_KZGUID*)((byte*)num9 + 136);
            }
            while (num9 != end);
        }

        *(int*)((byte*)n + 4) = (int)num6;
    }

    /// <summary>
    /// Appends o: with spare capacity, meaning end differs from the capacity end at offset 8, yh
    /// builds o at the end; otherwise yi gets the current end as the position.
    /// </summary>
    internal unsafe static Fibu_KZGUID* vu(std.cq* n, Fibu_KZGUID* o)
    {
        uint num = (uint)*(int*)((byte*)n + 4);
        if ((int)num != *(int*)((byte*)n + 8))
        {
            return yh(n, o);
        }

        return yi(n, (int)num, o);
    }

    /// <summary>
    /// Frees each 4-byte handle slot in the range through uq; _Al is not used.
    /// </summary>
    internal unsafe static void vw(di* _First, di* _Last, std.dv* _Al)
    {
        if (_First != _Last)
        {
            do
            {
                uq(_First);
                _First = (di*)((byte*)_First + 4);
            }
            while (_First != _Last);
        }
    }

    internal unsafe static di* vx(std.ca* n, di* o)
    {
        uint num = (uint)*(int*)((byte*)n + 4);
        if ((int)num != *(int*)((byte*)n + 8))
        {
            return yk(n, o);
        }

        return yl(n, (int)num, o);
    }

    internal unsafe static void vy(ANL.TAnlAbstimmFibuDiffLine.eDiffType* _First, ANL.TAnlAbstimmFibuDiffLine.eDiffType* _Last, std.dw* _Al)
    {
    }

    internal unsafe static void vz(uint* _First, uint* _Last, std.dx* _Al)
    {
    }

    /// <summary>
    /// Passes each 136-byte element in the range to ty, stepping by the element size until _Last.
    /// </summary>
    internal unsafe static void wa(Fibu_KZGUID* _First, Fibu_KZGUID* _Last, std.du* _Al)
    {
        if (_First != _Last)
        {
            do
            {
                ty(_First);
                _First = (Fibu_KZGUID*)((byte*)_First + 136);
            }
            while (_First != _Last);
        }
    }

    /// <summary>
    /// Creates a tree head node whose three link words at offsets 0, 4 and 8 all point to the node
    /// itself.
    /// </summary>
    internal unsafe static std.ed* wb(std.dm* _Al)
    {
        std.ed* ptr = wm(_Al, 1u);
        *(int*)ptr = (int)ptr;
        *(int*)((byte*)ptr + 4) = (int)ptr;
        *(int*)((byte*)ptr + 8) = (int)ptr;
        *(sbyte*)((byte*)ptr + 12) = 1;
        *(sbyte*)((byte*)ptr + 13) = 1;
        return ptr;
    }

    /// <summary>
    /// Same head node as wb, but the 24-byte node comes from wo.
    /// </summary>
    internal unsafe static std.ee* wc(std.dq* _Al)
    {
        std.ee* ptr = wo(_Al, 1u);
        *(int*)ptr = (int)ptr;
        *(int*)((byte*)ptr + 4) = (int)ptr;
        *(int*)((byte*)ptr + 8) = (int)ptr;
        *(sbyte*)((byte*)ptr + 12) = 1;
        *(sbyte*)((byte*)ptr + 13) = 1;
        return ptr;
    }

    /// <summary>
    /// Same head node as wb, but the 28-byte node comes from wq.
    /// </summary>
    internal unsafe static std.ef* wd(std.dt* _Al)
    {
        std.ef* ptr = wq(_Al, 1u);
        *(int*)ptr = (int)ptr;
        *(int*)((byte*)ptr + 4) = (int)ptr;
        *(int*)((byte*)ptr + 8) = (int)ptr;
        *(sbyte*)((byte*)ptr + 12) = 1;
        *(sbyte*)((byte*)ptr + 13) = 1;
        return ptr;
    }

    /// <summary>
    /// Passes the first word to vb only when it is nonzero.
    /// </summary>
    internal unsafe static void we(std.eg* n)
    {
        uint num = (uint)*(int*)n;
        if (num != 0)
        {
            vb(num);
        }
    }

    internal unsafe static void wh(std.em* n)
    {
        wz((std.en*)n);
    }

    internal unsafe static void wk(std.eq* n)
    {
        uint num = (uint)*(int*)n;
        if (num != 0)
        {
            uu(num);
        }
    }

    /// <summary>
    /// Allocates _Count nodes of 52 bytes each.
    /// </summary>
    internal unsafe static std.ed* wm(std.dm* n, uint _Count)
    {
        // 82595524 * 52 = 4,294,967,248, the largest count whose byte size fits in a uint.
        if (_Count > 82595524u)
        {
            sp();
        }

        uint num = _Count * 52u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (std.ed*)ptr;
    }

    internal unsafe static std.ee* wo(std.dq* n, uint _Count)
    {
        // 178956970 * 24 = 4,294,967,280, the largest count of 24-byte nodes whose size fits in a
        // uint.
        if (_Count > 178956970u)
        {
            sp();
        }

        uint num = _Count * 24u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (std.ee*)ptr;
    }

    internal unsafe static std.ef* wq(std.dt* n, uint _Count)
    {
        // 153391689 * 28 = 4,294,967,292, the largest count of 28-byte nodes whose size fits in a
        // uint.
        if (_Count > 153391689u)
        {
            sp();
        }

        uint num = _Count * 28u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (std.ef*)ptr;
    }

    /// <summary>
    /// wt, wu, wv and ww forward to the releasers for 32-, 28-, 24- and 52-byte blocks.
    /// </summary>
    internal unsafe static void wt(std.eu* n)
    {
        wx((std.ei*)n);
    }

    internal unsafe static void wu(std.ev* n)
    {
        wy((std.el*)n);
    }

    internal unsafe static void wv(std.ew* n)
    {
        wz((std.en*)n);
    }

    internal unsafe static void ww(std.ex* n)
    {
        xa((std.ep*)n);
    }

    /// <summary>
    /// Passes the pointer at offset 4 to delete with 32, the element size zg and abc allocate; a
    /// zero word is skipped. wy, wz and xa do the same with 28, 24 and 52, matching wq, wo and wm.
    /// </summary>
    internal unsafe static void wx(std.ei* n)
    {
        uint num = (uint)*(int*)((byte*)n + 4);
        if (num != 0)
        {
            uint num2 = 32u;
            delete(num, num2);
        }
    }

    internal unsafe static void wy(std.el* n)
    {
        uint num = (uint)*(int*)((byte*)n + 4);
        if (num != 0)
        {
            uint num2 = 28u;
            delete(num, num2);
        }
    }

    internal unsafe static void wz(std.en* n)
    {
        uint num = (uint)*(int*)((byte*)n + 4);
        if (num != 0)
        {
            uint num2 = 24u;
            delete(num, num2);
        }
    }

    internal unsafe static void xa(std.ep* n)
    {
        uint num = (uint)*(int*)((byte*)n + 4);
        if (num != 0)
        {
            uint num2 = 52u;
            delete(num, num2);
        }
    }

    /// <summary>
    /// Overwrites all three words without reading them: begin and end both point at the new
    /// storage, and capacity end lies _Newcapacity * 4 bytes further on; for example, capacity 5
    /// puts it 20 bytes past begin.
    /// </summary>
    internal unsafe static void xc(std.cu* n, uint _Newcapacity)
    {
        ANL.TAnlAbstimmFibuDiffLine** ptr = xo((std.dk*)n, _Newcapacity);
        *(int*)n = (int)ptr;
        *(int*)((byte*)n + 4) = (int)ptr;
        *(int*)((byte*)n + 8) = (int)((byte*)ptr + (int)_Newcapacity * 4);
    }

    /// <summary>
    /// Same layout with 136-byte elements, so capacity 3 puts capacity end 408 bytes past begin.
    /// </summary>
    internal unsafe static void xm(std.cq* n, uint _Newcapacity)
    {
        Fibu_KZGUID* num = xp((std.du*)n, _Newcapacity);
        *(int*)n = (int)num;
        *(int*)((byte*)n + 4) = (int)num;
        *(int*)((byte*)n + 8) = (int)((byte*)num + (int)_Newcapacity * 136);
    }

    /// <summary>
    /// Chooses a grown capacity: one and a half times the current capacity, capped at 31580641, but
    /// never less than _Newsize.
    /// </summary>
    internal unsafe static uint xn(std.cq* n, uint _Newsize)
    {
        uint num = (uint)((*(int*)((byte*)n + 8) - *(int*)n) / 136);
        uint num2 = num >> 1;
        // Comparing against the cap minus half the capacity avoids the overflow of adding first;
        // if the sum would pass the cap, the cap is returned.
        if (num > 31580641u - num2)
        {
            return 31580641u;
        }

        // For example, capacity 10 grows to 15, but if _Newsize is 20 the larger request wins.
        uint num3 = num2 + num;
        if (num3 >= _Newsize)
        {
            return num3;
        }

        return _Newsize;
    }

    internal unsafe static ANL.TAnlAbstimmFibuDiffLine** xo(std.dk* n, uint _Count)
    {
        // 1073741823 * 4 = 4,294,967,292; the same limit guards every 4-byte allocator here (yr,
        // yv, za, zf).
        if (_Count > 1073741823u)
        {
            sp();
        }

        uint num = _Count * 4u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (ANL.TAnlAbstimmFibuDiffLine**)ptr;
    }

    internal unsafe static Fibu_KZGUID* xp(std.du* n, uint _Count)
    {
        // 31580641 * 136 = 4,294,967,176, the same cap xn applies when growing.
        if (_Count > 31580641u)
        {
            sp();
        }

        uint num = _Count * 136u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (Fibu_KZGUID*)ptr;
    }

    /// <summary>
    /// memmove allows overlapping ranges; the result is _Dest advanced by the number of whole
    /// pointers copied, so 12 bytes gives _Dest + 3. zh, zn, zp and aaa work the same way.
    /// </summary>
    internal unsafe static ANL.TAnlAbstimmFibuDiffLine** xq(ANL.TAnlAbstimmFibuDiffLine** _First, ANL.TAnlAbstimmFibuDiffLine** _Last, ANL.TAnlAbstimmFibuDiffLine** _Dest, std.dk* _Al)
    {
        int num = (int)((byte*)_Last - (byte*)_First);
        memmove((void*)_Dest, (void*)_First, (uint)num);
        return (ANL.TAnlAbstimmFibuDiffLine**)((byte*)_Dest + (num >> 2) * 4);
    }

    /// <summary>
    /// Frees a subtree: recursion handles each node's link at offset 8, the loop follows the link
    /// at offset 0, and each node goes to zj only after its links have been read.
    /// </summary>
    internal unsafe static void xu(std.dl* n, std.dm* _Al, std.ed* _Rootnode)
    {
        // A node whose byte 13 is nonzero, such as the head from wb, ends the walk and is not
        // freed.
        if (*(sbyte*)((byte*)_Rootnode + 13) != 0)
        {
            return;
        }

        do
        {
            xu(n, _Al, (std.ed*)*(int*)((byte*)_Rootnode + 8));
            std.ed* ptr = _Rootnode;
            _Rootnode = (std.ed*)*(int*)_Rootnode;
            zj(_Al, ptr);
        }
        while (*(sbyte*)((byte*)_Rootnode + 13) == 0);
    }

    /// <summary>
    /// Same walk as xu, but each 24-byte node is passed straight to delete.
    /// </summary>
    internal unsafe static void xy(std.dp* n, std.dq* _Al, std.ee* _Rootnode)
    {
        if (*(sbyte*)((byte*)_Rootnode + 13) != 0)
        {
            return;
        }

        do
        {
            xy(n, _Al, (std.ee*)*(int*)((byte*)_Rootnode + 8));
            std.ee* o = _Rootnode;
            _Rootnode = (std.ee*)*(int*)_Rootnode;
            delete((void*)o, 24u);
        }
        while (*(sbyte*)((byte*)_Rootnode + 13) == 0);
    }

    /// <summary>
    /// Same walk as xu, but each node is released by zl, which also releases its string.
    /// </summary>
    internal unsafe static void yb(std.ds* n, std.dt* _Al, std.ef* _Rootnode)
    {
        if (*(sbyte*)((byte*)_Rootnode + 13) != 0)
        {
            return;
        }

        do
        {
            yb(n, _Al, (std.ef*)*(int*)((byte*)_Rootnode + 8));
            std.ef* ptr = _Rootnode;
            _Rootnode = (std.ef*)*(int*)_Rootnode;
            zl(_Al, ptr);
        }
        while (*(sbyte*)((byte*)_Rootnode + 13) == 0);
    }

    /// <summary>
    /// to receives the current end slot and o; the end word then advances one 136-byte element, and
    /// the returned address is the slot just filled.
    /// </summary>
    internal unsafe static Fibu_KZGUID* yh(std.cq* n, Fibu_KZGUID* o)
    {
        to((Fibu_KZGUID*)*(int*)((byte*)n + 4), o);
        int num = *(int*)((byte*)n + 4);
        int result = num;
        *(int*)((byte*)n + 4) = num + 136;
        return (Fibu_KZGUID*)result;
    }

    /// <summary>
    /// ur copies o's handle into the end slot, the end advances by 4, and the filled slot is
    /// returned.
    /// </summary>
    internal unsafe static di* yk(std.ca* n, di* o)
    {
        ur((di*)*(int*)((byte*)n + 4), o);
        int num = *(int*)((byte*)n + 4);
        int result = num;
        *(int*)((byte*)n + 4) = num + 4;
        return (di*)result;
    }

    /// <summary>
    /// Passes the buffer at byte offset 4 of the key to va.
    /// </summary>
    internal unsafe static void ym(AnlBelegKey* n)
    {
        va((std.dh*)((byte*)n + 4));
    }

    /// <summary>
    /// Passes each 136-byte element between begin and end to ty, leaving the buffer words
    /// unchanged.
    /// </summary>
    internal unsafe static void yn(std.fl* n)
    {
        Fibu_KZGUID* ptr2;
        Fibu_KZGUID* ptr = (Fibu_KZGUID*)*(int*)((byte*)n + 4);
        ptr2 = (Fibu_KZGUID*)*(int*)n;
        if (ptr2 != ptr)
        {
            do
            {
                ty(ptr2);
                ptr2 = (Fibu_KZGUID*)((byte*)ptr2 + 136);
            }
            while (ptr2 != ptr);
        }
    }

    /// <summary>
    /// Same growth rule as xn, for 4-byte elements capped at 1073741823; yu, yz and ze repeat it
    /// for other buffer types.
    /// </summary>
    internal unsafe static uint yq(std.cs* n, uint _Newsize)
    {
        uint num = (uint)((*(int*)((byte*)n + 8) - *(int*)n) >> 2);
        uint num2 = num >> 1;
        if (num > 1073741823u - num2)
        {
            return 1073741823u;
        }

        uint num3 = num2 + num;
        if (num3 >= _Newsize)
        {
            return num3;
        }

        return _Newsize;
    }

    internal unsafe static ANL.TAnlAbstimmFibuDiffLine.eDiffType* yr(std.dw* n, uint _Count)
    {
        if (_Count > 1073741823u)
        {
            sp();
        }

        uint num = _Count * 4u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (ANL.TAnlAbstimmFibuDiffLine.eDiffType*)ptr;
    }

    internal unsafe static uint yu(std.df* n, uint _Newsize)
    {
        uint num = (uint)((*(int*)((byte*)n + 8) - *(int*)n) >> 2);
        uint num2 = num >> 1;
        if (num > 1073741823u - num2)
        {
            return 1073741823u;
        }

        uint num3 = num2 + num;
        if (num3 >= _Newsize)
        {
            return num3;
        }

        return _Newsize;
    }

    internal unsafe static TAnlBelegVerwaltungImp.AnlBelegStruct** yv(std.fm* n, uint _Count)
    {
        if (_Count > 1073741823u)
        {
            sp();
        }

        uint num = _Count * 4u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (TAnlBelegVerwaltungImp.AnlBelegStruct**)ptr;
    }

    internal unsafe static uint yz(std.dh* n, uint _Newsize)
    {
        uint num = (uint)((*(int*)((byte*)n + 8) - *(int*)n) >> 2);
        uint num2 = num >> 1;
        if (num > 1073741823u - num2)
        {
            return 1073741823u;
        }

        uint num3 = num2 + num;
        if (num3 >= _Newsize)
        {
            return num3;
        }

        return _Newsize;
    }

    internal unsafe static uint* za(std.dx* n, uint _Count)
    {
        if (_Count > 1073741823u)
        {
            sp();
        }

        uint num = _Count * 4u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (uint*)ptr;
    }

    internal unsafe static uint ze(std.ca* n, uint _Newsize)
    {
        uint num = (uint)((*(int*)((byte*)n + 8) - *(int*)n) >> 2);
        uint num2 = num >> 1;
        if (num > 1073741823u - num2)
        {
            return 1073741823u;
        }

        uint num3 = num2 + num;
        if (num3 >= _Newsize)
        {
            return num3;
        }

        return _Newsize;
    }

    internal unsafe static di* zf(std.dv* n, uint _Count)
    {
        if (_Count > 1073741823u)
        {
            sp();
        }

        uint num = _Count * 4u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (di*)ptr;
    }

    internal unsafe static std.ej* zg(std.et* n, uint _Count)
    {
        // 134217727 * 32 = 4,294,967,264, the largest count of 32-byte elements whose size fits in
        // a uint; abc uses the same limit.
        if (_Count > 134217727u)
        {
            sp();
        }

        uint num = _Count * 32u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (std.ej*)ptr;
    }

    internal unsafe static ANL.TAnlAbstimmFibuDiffLine.eDiffType* zh(ANL.TAnlAbstimmFibuDiffLine.eDiffType* _First, ANL.TAnlAbstimmFibuDiffLine.eDiffType* _Last, ANL.TAnlAbstimmFibuDiffLine.eDiffType* _Dest, std.dw* _Al)
    {
        int num = (int)((byte*)_Last - (byte*)_First);
        memmove((void*)_Dest, (void*)_First, (uint)num);
        return (ANL.TAnlAbstimmFibuDiffLine.eDiffType*)((byte*)_Dest + (num >> 2) * 4);
    }

    /// <summary>
    /// Releases a 28-byte node from wq: the PtString at offset 16 goes to age before the node block
    /// is deleted.
    /// </summary>
    internal unsafe static void zl(std.dt* _Al, std.ef* _Ptr)
    {
        std.fi* ptr = (std.fi*)((byte*)_Ptr + 16);
        age((PtString*)ptr);
        delete((void*)_Ptr, 28u);
    }

    internal unsafe static TAnlBelegVerwaltungImp.AnlBelegStruct** zn(TAnlBelegVerwaltungImp.AnlBelegStruct** _First, TAnlBelegVerwaltungImp.AnlBelegStruct** _Last, TAnlBelegVerwaltungImp.AnlBelegStruct** _Dest, std.fm* _Al)
    {
        int num = (int)((byte*)_Last - (byte*)_First);
        memmove((void*)_Dest, (void*)_First, (uint)num);
        return (TAnlBelegVerwaltungImp.AnlBelegStruct**)((byte*)_Dest + (num >> 2) * 4);
    }

    internal unsafe static void zo(TAnlBelegVerwaltungImp.AnlBelegStruct** _First, TAnlBelegVerwaltungImp.AnlBelegStruct** _Last, std.fm* _Al)
    {
    }

    internal unsafe static uint* zp(uint* _First, uint* _Last, uint* _Dest, std.dx* _Al)
    {
        int num = (int)((byte*)_Last - (byte*)_First);
        memmove((void*)_Dest, (void*)_First, (uint)num);
        return (uint*)((byte*)_Dest + (num >> 2) * 4);
    }

    /// <summary>
    /// Unlike us, this leaves the end word unchanged after uq has freed and zeroed every handle
    /// slot in the range.
    /// </summary>
    internal unsafe static void zt(std.fn* n)
    {
        di* ptr4;
        di* ptr = (di*)*(int*)((byte*)n + 4);
        ptr4 = (di*)*(int*)n;
        if (ptr4 != ptr)
        {
            do
            {
                uq(ptr4);
                ptr4 = (di*)((byte*)ptr4 + 4);
            }
            while (ptr4 != ptr);
        }
    }

    /// <summary>
    /// Copy-constructs a uint buffer: three zero words first, then zx receives the 4-byte element
    /// count and _Right's begin and end.
    /// </summary>
    [SpecialName]
    internal unsafe static std.dh* zw(std.dh* n, std.dh* _Right)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        *(int*)((byte*)n + 8) = 0;
        std.dh* ptr = (std.dh*)((byte*)_Right + 4);
        zx(n, (uint)((*(int*)ptr - *(int*)_Right) >> 2), (uint**)_Right, (uint**)ptr);
        return n;
    }

    internal unsafe static void zy(std.fo* n)
    {
        uint num = (uint)*(int*)n;
        if (num != 0)
        {
            va(num);
        }
    }

    /// <summary>
    /// Same three-word setup as xc, with storage from za.
    /// </summary>
    internal unsafe static void zz(std.dh* n, uint _Newcapacity)
    {
        uint* ptr = za((std.dx*)n, _Newcapacity);
        *(int*)n = (int)ptr;
        *(int*)((byte*)n + 4) = (int)ptr;
        *(int*)((byte*)n + 8) = (int)((byte*)ptr + (int)_Newcapacity * 4);
    }

    internal unsafe static uint* aaa(uint* _First, uint* _Last, uint* _Dest, std.dx* _Al)
    {
        int num = (int)((byte*)_Last - (byte*)_First);
        memmove((void*)_Dest, (void*)_First, (uint)num);
        return (uint*)((byte*)_Dest + (num >> 2) * 4);
    }

    /// <summary>
    /// Advances a fractional progress counter and reports a percentage each time the accumulated
    /// fraction reaches 1.0.
    /// </summary>
    internal unsafe static void aac(TProgress* n)
    {
        // The step at offset 16 is added to the running fraction at offset 24; a step of 0.25
        // reaches 1.0 on every fourth call.
        double num = *(double*)((byte*)n + 16) + *(double*)((byte*)n + 24);
        *(double*)((byte*)n + 24) = num;
        if (num >= 1.0)
        {
            *(double*)((byte*)n + 24) = num - 1.0;
            int num2 = *(int*)((byte*)n + 8);
            // A total of 0 at offset 8 turns off counting and reporting.
            if (num2 != 0)
            {
                int num3;
                int num4 = *(int*)((byte*)n + 12);
                // When the count already equals the total, the total grows by 2 so the percentage
                // stays below 100; for example, total 10 and count 10 become total 12 and count
                // 11, reported as 91.
                if (num2 == num4)
                {
                    *(int*)((byte*)n + 8) = num2 + 2;
                }

                num3 = num4 + 1;
                *(int*)((byte*)n + 12) = num3;
                // akp receives the word at offset 32, n itself as a PtString, and count * 100 /
                // total in integer arithmetic; for example, count 5 of total 50 gives 10.
                akp(*(int*)((byte*)n + 32), (PtString*)n, num3 * 100 / *(int*)((byte*)n + 8));
            }
        }
    }

    internal unsafe static void delete(void* A_0, void* A_1, d.__clr_placement_new_t A_2)
    {
    }

    internal unsafe static void aaj(std.fw* n)
    {
        aal(n);
    }

    /// <summary>
    /// Copy-constructs a PtString buffer whose elements are 8 bytes each, so the byte span is
    /// shifted right by 3 to get the count.
    /// </summary>
    [SpecialName]
    internal unsafe static std.fw* aak(std.fw* n, std.fw* _Right)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        *(int*)((byte*)n + 8) = 0;
        std.fw* ptr = (std.fw*)((byte*)_Right + 4);
        aan(n, (uint)((*(int*)ptr - *(int*)_Right) >> 3), (PtString**)_Right, (PtString**)ptr);
        return n;
    }

    internal unsafe static void aao(std.gf* n)
    {
        uint num = (uint)*(int*)n;
        if (num != 0)
        {
            aal(num);
        }
    }

    internal unsafe static void aap(std.gg* n)
    {
        aas((std.gh*)n);
    }

    internal unsafe static void aar(std.gm* n)
    {
        aas((std.gh*)n);
    }

    /// <summary>
    /// Deletes the 32-byte block at offset 4 when that word is nonzero; aap and aar both forward
    /// here.
    /// </summary>
    internal unsafe static void aas(std.gh* n)
    {
        uint num = (uint)*(int*)((byte*)n + 4);
        if (num != 0)
        {
            uint num2 = 32u;
            delete(num, num2);
        }
    }

    /// <summary>
    /// Same three-word setup as xc, with 8-byte PtString elements from aax.
    /// </summary>
    internal unsafe static void aaw(std.fw* n, uint _Newcapacity)
    {
        PtString* ptr = aax((std.gb*)n, _Newcapacity);
        *(int*)n = (int)ptr;
        *(int*)((byte*)n + 4) = (int)ptr;
        *(int*)((byte*)n + 8) = (int)((byte*)ptr + (int)_Newcapacity * 8);
    }

    internal unsafe static PtString* aax(std.gb* n, uint _Count)
    {
        // 536870911 * 8 = 4,294,967,288, the largest count of 8-byte elements whose size fits in a
        // uint.
        if (_Count > 536870911u)
        {
            sp();
        }

        uint num = _Count * 8u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (PtString*)ptr;
    }

    /// <summary>
    /// Passes each 8-byte PtString between begin and end to age, leaving the buffer words
    /// unchanged.
    /// </summary>
    internal unsafe static void abb(std.gp* n)
    {
        PtString* ptr2;
        PtString* ptr = (PtString*)*(int*)((byte*)n + 4);
        ptr2 = (PtString*)*(int*)n;
        if (ptr2 != ptr)
        {
            do
            {
                age(ptr2);
                ptr2 = (PtString*)((byte*)ptr2 + 8);
            }
            while (ptr2 != ptr);
        }
    }

    internal unsafe static std.gi* abc(std.gl* n, uint _Count)
    {
        if (_Count > 134217727u)
        {
            sp();
        }

        uint num = _Count * 32u;
        void* ptr;
        if (num >= 4096)
        {
            ptr = tk(num);
        }
        else if (num != 0)
        {
            ptr = (void*)@new(num);
        }
        else
        {
            ptr = null;
        }

        return (std.gi*)ptr;
    }

    internal unsafe static void abd(TPeriode* n)
    {
    }

    internal unsafe static void abf(std.dg* n)
    {
        abg(n);
    }

    internal unsafe static void delete(void* A_0, void* A_1, e.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Works on the member at byte offset 104 of n, calling ack on it before aqx.
    /// </summary>
    internal unsafe static void acc(std.gv* n)
    {
        std.gv* sorter = (std.gv*)((byte*)n + 104);
        ack(sorter);
        aqx((std.av*)sorter);
    }

    /// <summary>
    /// Returns -1 unless the pointer from aqw is non-null and lies above aqc's result.
    /// </summary>
    internal unsafe static int acg(std.gw* n, int _Meta)
    {
        sbyte* ptr = aqw((std.aw*)n);
        if (ptr != null && (ulong)ptr > (ulong)aqc((std.aw*)n))
        {
            // It also returns -1 when _Meta is not -1, differs from the byte just before that
            // pointer, and bit value 2 of the int at offset 60 is set.
            if (-1 == _Meta || (sbyte)_Meta == *(ptr - 1) || (*(int*)((byte*)n + 60) & 2) == 0)
            {
                // After aqu is called with -1, _Meta's low byte is stored at the address aqw now
                // returns, unless _Meta is -1.
                aqu((std.aw*)n, -1);
                if (-1 != _Meta)
                {
                    *aqw((std.aw*)n) = (sbyte)_Meta;
                }

                // A _Meta of -1 reports 0; any other accepted value is returned unchanged.
                return (_Meta == -1) ? 0 : _Meta;
            }
        }

        return -1;
    }
}
