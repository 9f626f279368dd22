// Stand-in for the interface card: the N5102 module behind the card, decoding the SSIO byte protocol and holding its registers.
using System.Collections.Generic;

namespace Agilent.BasebandStudio.N5101A
{
    class N5102Module
    {
        const int SSIO_CS = 0, CONFIG_WRITE_REG = 10, CONFIG_READ_REG = 11, NUM_FPGAS = 3;
        const int PAR_WRITE = 0x0F, PAR_READ = 0x2F, SER_WRITE = 0x4F, DATA = 0x60;
        const int APPS_CS = 1, VCO_PAGE = 1, LOCK_REG = 0xCC, FREQ_LOAD_REG = 0x1CB, LOCK_MS = 20;

        readonly Dictionary<long, uint> regs = new Dictionary<long, uint>();
        readonly Queue<byte> rx = new Queue<byte>();
        readonly List<byte> command = new List<byte>();
        readonly bool[] configuring = new bool[NUM_FPGAS];
        int pending;        // bytes still to come for the command being received
        int cs, page, reg, instruction;
        uint length;
        System.DateTime lockedAt;     // the PLL locks a while after a new frequency is loaded

        public N5102Module()
        {
            // the SSIO FPGA boots from its PROM and reports its build: version, date, time, checksum
            uint[] build = { 0x0102, 0x0731, 0x1530, 0x3C5A };
            for (int i = 0; i < build.Length; i++)
                Set(SSIO_CS, 0, 3 + i, build[i]);
        }

        public uint Get(int chip, int pg, int r)
        {
            uint v;
            return regs.TryGetValue(Key(chip, pg, r), out v) ? v : 0;
        }

        void Set(int chip, int pg, int r, uint v)
        {
            regs[Key(chip, pg, r)] = v;
        }

        static long Key(int chip, int pg, int r)
        {
            return ((long)chip << 32) | ((long)pg << 16) | (uint)r;
        }

        public bool RxReady { get { return rx.Count > 0; } }

        public uint NextRx()
        {
            return rx.Count > 0 ? rx.Dequeue() : 0u;
        }

        public void ResetUart()
        {
            rx.Clear();
            command.Clear();
            pending = 0;
        }

        // a command byte is told by its trailing ones: 8 reset, 7 chip select, 6 length, 5 page, 4 instruction, 3 register
        static int TrailingOnes(byte b)
        {
            int n = 0;
            while (n < 8 && ((b >> n) & 1) == 1)
                n++;
            return n;
        }

        public void Receive(byte b)
        {
            if (pending > 0)
            {
                command.Add(b);
                if (--pending == 0)
                    Execute();
                return;
            }
            if (b == 0)
                return;     // idle or end of a frame
            command.Clear();
            command.Add(b);
            if (b == DATA)
            {
                StartData();
                return;
            }
            int[] operands = { 0, 0, 0, 2, 1, 2, 3, 1, 4 };
            pending = operands[TrailingOnes(b)];
        }

        void StartData()
        {
            int n = (int)((length + 7) / 8);
            if (instruction == PAR_READ)
            {
                bool unlocked = cs == APPS_CS && page == VCO_PAGE && reg == LOCK_REG && System.DateTime.Now < lockedAt;
                uint v = unlocked ? 1u : Get(cs, page, reg);
                for (int i = 0; i < n; i++)
                    rx.Enqueue(i < 4 ? (byte)(v >> (8 * i)) : (byte)0);
                return;
            }
            pending = n + 1;    // data, least significant byte first, then 00
        }

        void Execute()
        {
            byte c = command[0];
            if (c == DATA)
            {
                EndData();
                return;
            }
            switch (TrailingOnes(c))
            {
                case 8: cs = 0; page = 0; reg = 0; length = 0; instruction = 0; break;
                case 7: cs = command[1] & 0xF; break;
                case 6: length = (uint)(((c >> 7) & 1) | (command[1] << 1) | ((command[2] & 0x7F) << 9)) + 3; break;
                case 5: page = ((c >> 6) & 3) | (command[1] << 2); break;
                case 4: instruction = c; break;
                case 3: reg = ((c >> 4) & 0xF) | ((command[1] & 0x3F) << 4); break;
            }
        }

        void EndData()
        {
            if (instruction == PAR_WRITE)
            {
                uint v = 0;
                for (int i = 1; i < command.Count - 1 && i <= 4; i++)
                    v |= (uint)command[i] << (8 * (i - 1));
                Set(cs, page, reg, v);
                if (cs == APPS_CS && page == VCO_PAGE && reg == FREQ_LOAD_REG)
                    lockedAt = System.DateTime.Now.AddMilliseconds(LOCK_MS);
                if (cs == SSIO_CS && page == 0 && reg == CONFIG_WRITE_REG)
                    Configure(v);
            }
            else if (instruction == SER_WRITE && cs > SSIO_CS && cs < NUM_FPGAS && configuring[cs])
            {
                // the image has been shifted in: the FPGA raises DONE
                configuring[cs] = false;
                Set(SSIO_CS, 0, CONFIG_READ_REG, Get(SSIO_CS, 0, CONFIG_READ_REG) | (1u << (2 * (cs - 1))));
            }
        }

        // FPGA n (1 APPS, 2 IO buffer): PROG_B at bit 2(n-1) of the config write register;
        // DONE at bit 2(n-1), INIT_B at bit 2(n-1)+1 of the config read register
        void Configure(uint v)
        {
            uint status = Get(SSIO_CS, 0, CONFIG_READ_REG);
            for (int fpga = 1; fpga < NUM_FPGAS; fpga++)
            {
                int shift = 2 * (fpga - 1);
                uint done = 1u << shift, init = 2u << shift;
                if ((v & (1u << shift)) == 0)
                {
                    status &= ~(done | init);   // PROG_B low clears the FPGA
                    configuring[fpga] = false;
                }
                else if ((status & init) == 0)
                {
                    status |= init;             // PROG_B released: INIT_B up, ready for the image
                    configuring[fpga] = true;
                }
            }
            Set(SSIO_CS, 0, CONFIG_READ_REG, status);
        }
    }
}
