// Stand-in for the N5101A interface card: a plain simulated card session with an N5102 module behind its digital bus UART.
using System;
using System.Threading.Tasks;

namespace Agilent.BasebandStudio.N5101A
{
    public class N5101AResource
    {
    }

    public class StreamingBuffer
    {
        internal StreamingBuffer(int length)
        {
            Bytes = new byte[length];
        }

        public int Offset { get { return 0; } }
        public int Length { get { return Bytes.Length; } }
        public byte[] Bytes { get; private set; }
    }

    public class N5101ASession
    {
        // UART window registers, relative to the port's base address
        const int TX_DATA = 0, CTRL = 1, STATUS = 2, RX_DATA = 3;
        const uint RESET_L = 1, TX_SEND = 2, RX_NEXT = 4, TX_COMPLETE = 1, RX_DATA_READY = 2;

        readonly ushort uartBase;
        readonly uint[] window = new uint[8];
        readonly N5102Module module = new N5102Module();
        readonly object sync = new object();

        public N5101ASession(ushort uartBase)
        {
            this.uartBase = uartBase;
        }

        public bool IsOpen { get; private set; }

        /// <summary>The last block streamed to the card.</summary>
        public byte[] Streamed { get; private set; }

        public void Open()
        {
            IsOpen = true;
        }

        /// <summary>Register of the N5102 behind the card, by chip select, page and address.</summary>
        public uint Register(int chipSelect, int page, int reg)
        {
            lock (sync) return module.Get(chipSelect, page, reg);
        }

        public uint ReadU2Register(ushort addr)
        {
            lock (sync)
            {
                int k = addr - uartBase;
                if (k == STATUS)
                    return TX_COMPLETE | (module.RxReady ? RX_DATA_READY : 0);
                return k >= 0 && k < window.Length ? window[k] : 0;
            }
        }

        public void WriteU2Register(ushort addr, ulong value)
        {
            lock (sync)
            {
                int k = addr - uartBase;
                if (k < 0 || k >= window.Length)
                    return;
                uint old = window[k];
                window[k] = (uint)value;
                if (k != CTRL)
                    return;
                if ((window[k] & RESET_L) == 0)
                    module.ResetUart();
                else if ((old & TX_SEND) == 0 && (window[k] & TX_SEND) != 0)
                    module.Receive((byte)window[TX_DATA]);
                if ((old & RX_NEXT) == 0 && (window[k] & RX_NEXT) != 0)
                    window[RX_DATA] = module.NextRx();
            }
        }

        public StreamingBuffer AllocStreamingBuffer(int bytes)
        {
            return new StreamingBuffer(bytes);
        }

        public IAsyncResult BeginStreamToU2(StreamingBuffer buffer, int offset, int count, AsyncCallback callback)
        {
            lock (sync)
            {
                Streamed = new byte[count];
                Array.Copy(buffer.Bytes, offset, Streamed, 0, count);
                for (int i = 0; i < count; i++)
                    module.Receive(buffer.Bytes[offset + i]);
            }
            Task<int> done = Task.FromResult(count);
            if (callback != null)
                callback(done);
            return done;
        }

        public void EndStreamToU2(IAsyncResult result)
        {
        }
    }
}
