/*
 * A rights mask (Acce.O_mask, DefWorkState.O_mask) read and written flag by flag. Bits: project
 * read 1, write 2, create 4, delete 8, control 16; document read 32, write 64, create 128,
 * delete 256, control 512, file read 1024, file write 2048. Full sets every bit of its group,
 * None tells that none is set; setting None true clears the group.
 */
using System;

namespace MELNOVO.CDMS.Server
{
    [Serializable]
    public class Right
    {
        private const int PAll = 0x1F;
        private const int DAll = 0xFE0;

        public int mask;

        public Right() { }

        public Right(int mask)
        {
            this.mask = mask;
        }

        private bool Get(int bits) { return (mask & bits) == bits; }

        private void Set(int bits, bool value) { mask = value ? mask | bits : mask & ~bits; }

        public bool PRead { get { return Get(0x1); } set { Set(0x1, value); } }
        public bool PWrite { get { return Get(0x2); } set { Set(0x2, value); } }
        public bool PCreate { get { return Get(0x4); } set { Set(0x4, value); } }
        public bool PDelete { get { return Get(0x8); } set { Set(0x8, value); } }
        public bool PCntrl { get { return Get(0x10); } set { Set(0x10, value); } }
        public bool PFull { get { return Get(PAll); } set { Set(PAll, value); } }
        public bool PNone { get { return (mask & PAll) == 0; } set { if (value) Set(PAll, false); } }

        public bool DRead { get { return Get(0x20); } set { Set(0x20, value); } }
        public bool DWrite { get { return Get(0x40); } set { Set(0x40, value); } }
        public bool DCreate { get { return Get(0x80); } set { Set(0x80, value); } }
        public bool DDelete { get { return Get(0x100); } set { Set(0x100, value); } }
        public bool DCntrl { get { return Get(0x200); } set { Set(0x200, value); } }
        public bool DFRead { get { return Get(0x400); } set { Set(0x400, value); } }
        public bool DFWrite { get { return Get(0x800); } set { Set(0x800, value); } }
        public bool DFull { get { return Get(DAll); } set { Set(DAll, value); } }
        public bool DNone { get { return (mask & DAll) == 0; } set { if (value) Set(DAll, false); } }
    }
}
