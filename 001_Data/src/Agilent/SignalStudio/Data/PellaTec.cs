using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Agilent.SignalStudio.Data
{
    /// <summary>
    /// Holds a header block in native memory. Each setter passes one value to the matching Module
    /// routine, and the exporters read the block through GetWorkingPntr.
    /// </summary>
    public class WPLHeaderInfo
    {
        /// <summary>
        /// Points to the native header constructed in place, or is null when the allocation
        /// returned null. It is set once in the constructor and never reassigned.
        /// </summary>
        private unsafe HeaderInfo* headerInfo;

        public unsafe WPLHeaderInfo ()
        {
            // Raw memory is allocated first and the header is constructed in place in it. If
            // ConstructHeaderInfo throws, constructed stays false and the finally block frees the
            // block before the exception leaves the constructor.
            void* pMemory = Module.@new(168);
            bool constructed = false;
            HeaderInfo* nativeInfo;
            try
            {
                if (pMemory != null)
                {
                    nativeInfo = Module.ConstructHeaderInfo((HeaderInfo*) pMemory);
                }
                else
                {
                    // A null allocation is not raised as an error here. The field ends up null,
                    // and every later setter passes that null pointer on.
                    nativeInfo = null;
                }
                constructed = true;
            }
            finally
            {
                if (constructed == false)
                    Module.delete(pMemory);
            }
            this.headerInfo = nativeInfo;
        }

        /// <summary>
        /// Returns the raw native pointer so WPLExporter and WPLStreamingExporter can pass this
        /// header to their native constructors. No managed copy is made.
        /// </summary>
        public unsafe void* GetWorkingPntr ()
        {
            return this.headerInfo;
        }

        public unsafe void SetRate (double rate)
        {
            Module.HeaderInfoSetRate(this.headerInfo, rate);
        }

        public unsafe void SetFreq (double freq)
        {
            Module.HeaderInfoSetFreq(this.headerInfo, freq);
        }

        public unsafe void SetScal (double scal)
        {
            Module.HeaderInfoSetScal(this.headerInfo, scal);
        }

        public unsafe void SetPeakPower (double peakPow)
        {
            Module.HeaderInfoSetPeakPower(this.headerInfo, peakPow);
        }

        public unsafe void SetRms (double rms)
        {
            Module.HeaderInfoSetRms(this.headerInfo, rms);
        }

        /// <summary>
        /// Each of the four resolution setters passes a fixed code to HeaderInfoSetResolution: 0,
        /// 1, 2 and, for SetRes48, 4.
        /// </summary>
        public unsafe void SetRes16 ()
        {
            Module.HeaderInfoSetResolution(this.headerInfo, 0);
        }

        public unsafe void SetRes24 ()
        {
            Module.HeaderInfoSetResolution(this.headerInfo, 1);
        }

        public unsafe void SetRes32 ()
        {
            Module.HeaderInfoSetResolution(this.headerInfo, 2);
        }

        public unsafe void SetRes48 ()
        {
            Module.HeaderInfoSetResolution(this.headerInfo, 4);
        }

        public unsafe void SetText (string text)
        {
            // The string becomes a native character buffer that lives only for the
            // HeaderInfoSetText call and is deleted right after it.
            sbyte* nativeText = Module.StringToCharStar(text);
            Module.HeaderInfoSetText(this.headerInfo, nativeText);
            Module.delete(nativeText);
        }

        public unsafe int GetTextSize ()
        {
            return Module.HeaderInfoGetTextSize(this.headerInfo);
        }

        public unsafe void SetModFilter (double modFilt)
        {
            Module.HeaderInfoSetModFilter(this.headerInfo, modFilt);
        }

        public unsafe void SetOutputFilter (double outputFilt)
        {
            Module.HeaderInfoSetOutputFilter(this.headerInfo, outputFilt);
        }

        public unsafe void SetModAtten (double modAtten)
        {
            Module.HeaderInfoSetModAtten(this.headerInfo, modAtten);
        }

        public unsafe void SetAlcHoldRouting (int alcHoldRouting)
        {
            Module.HeaderInfoSetAlcHoldRouting(this.headerInfo, alcHoldRouting);
        }

        public unsafe void SetAltPowerRouting (int altPowerRouting)
        {
            Module.HeaderInfoSetAltPowerRouting(this.headerInfo, altPowerRouting);
        }

        public unsafe void SetPulseRouting (int pulseRouting)
        {
            Module.HeaderInfoSetPulseRouting(this.headerInfo, pulseRouting);
        }

        public unsafe void SetHighCrest (int highCrest)
        {
            Module.HeaderInfoSetHighCrest(this.headerInfo, highCrest);
        }

        public unsafe void SetAutoAtten (int autoAtten)
        {
            Module.HeaderInfoSetAutoAtten(this.headerInfo, autoAtten);
        }

        /// <summary>
        /// marker chooses which marker the polarity applies to. Both ints go unchanged to the
        /// native call.
        /// </summary>
        public unsafe void SetMarkerPolarity (int marker, int markerPolarity)
        {
            Module.HeaderInfoSetMarkerPolarity(this.headerInfo, marker, markerPolarity);
        }
    }
    
    /// <summary>
    /// Wraps a native exporter built from a file name, an option string and an existing header.
    /// Construction is the only operation it exposes.
    /// </summary>
    public class WPLExporter
    {
        private unsafe Exporter* exporter;
	
        public unsafe WPLExporter (string filename, string option, WPLHeaderInfo info)
        {
            // The file name and option are converted before allocation so the native constructor
            // can read them. Both are deleted once construction has finished.
            sbyte* nativeFilename = Module.StringToCharStar(filename);
            sbyte* nativeOption = Module.StringToCharStar(option);
            void* pMemory = Module.@new(92);
            bool constructed = false;
            Exporter* nativeExporter;
            try
            {
                if (pMemory != null)
                {
                    // The header arrives as the pointer held by info, so info must be a
                    // constructed WPLHeaderInfo when this runs.
                    nativeExporter = Module.ConstructExporter((Exporter*) pMemory, nativeFilename, nativeOption, (HeaderInfo*) info.GetWorkingPntr());
                }
                else
                {
                    nativeExporter = null;
                }
                constructed = true;
            }
            finally
            {
                if (constructed == false)
                    Module.delete(pMemory);
            }
            this.exporter = nativeExporter;
            Module.delete(nativeFilename);
            Module.delete(nativeOption);
        }
    }
    
    /// <summary>
    /// Streaming form of the exporter that also records how many markers the last Start call asked
    /// for.
    /// </summary>
    public class WPLStreamingExporter
    {
        private unsafe streamingExporter* exporter;
        /// <summary>
        /// Marker count from the most recent Start. It is zero until Start is called.
        /// </summary>
        private int m_nMkrs;

        public unsafe WPLStreamingExporter (string filename, string option, WPLHeaderInfo info)
        {
            this.m_nMkrs = 0;
            sbyte* nativeFilename = Module.StringToCharStar(filename);
            sbyte* nativeOption = Module.StringToCharStar(option);
            void* pMemory = Module.@new(128);
            bool constructed = false;
            streamingExporter* nativeExporter;
            try
            {
                if (pMemory != null)
                {
                    nativeExporter = Module.ConstructStreamingExporter((streamingExporter*) pMemory, nativeFilename, nativeOption, (HeaderInfo*) info.GetWorkingPntr());
                }
                else
                {
                    nativeExporter = null;
                }
                constructed = true;
            }
            finally
            {
                if (constructed == false)
                    Module.delete(pMemory);
            }
            this.exporter = nativeExporter;
            Module.delete(nativeFilename);
            Module.delete(nativeOption);
        }

        /// <summary>
        /// The native result is marshalled back as a one-byte boolean.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Start (int len, double maxDataVal, int nMarkers)
        {
            // The marker count is stored before the native start runs, so it keeps the requested
            // value even when the call returns false.
            this.m_nMkrs = nMarkers;
            return Module.StreamingExporterStart(this.exporter, len, maxDataVal, nMarkers);
        }

        /// <summary>
        /// This overload has no length or maximum data value and passes only the marker count to
        /// the native start.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Start (int nMarkers)
        {
            this.m_nMkrs = nMarkers;
            return Module.StreamingExporterStart(this.exporter, nMarkers);
        }
    }

    /// <summary>
    /// Wraps a native importer and owns an RSA provider whose public key GetLicenseInfo returns.
    /// </summary>
    public class WPLImporter
    {
        private unsafe Importer* importer;

        private bool _enabled;

        private RSACryptoServiceProvider _rsa;

        public unsafe WPLImporter()
        {
            this._enabled = false;
            // The provider is created without a key, so it generates its own key pair when its
            // parameters are first exported. Each importer instance therefore carries its own key.
            this._rsa = new RSACryptoServiceProvider();
            // Uses the same allocate-then-construct pattern as the header. A failed construction
            // frees the block in the finally, and a null allocation leaves importer null.
            void* pMemory = Module.@new(4304);
            bool constructed = false;
            Importer* nativeImporter;
            try
            {
                if (pMemory != null)
                {
                    nativeImporter = Module.ConstructImporter((Importer*) pMemory);
                }
                else
                {
                    nativeImporter = null;
                }
                constructed = true;
            }
            finally
            {
                if (constructed == false)
                    Module.delete(pMemory);
            }
            this.importer = nativeImporter;
        }

        public unsafe void Close ()
        {
            Module.ImporterClose(this.importer);
        }

        public unsafe string GetLastError (int MaxLen)
        {
            // One byte more than MaxLen is allocated while the native call is told MaxLen, which
            // leaves room for a terminating zero. With MaxLen 255, the buffer is 256 bytes.
            sbyte* buffer = (sbyte*) Module.@new((uint)(MaxLen + 1));
            Module.ImporterGetLastError(this.importer, buffer, MaxLen);
            // new string(sbyte*) reads bytes up to the first zero using the system default ANSI
            // code page and copies them into a managed string before the buffer is deleted.
            string str = new string(buffer);
            Module.delete(buffer);
            return str;
        }

        /// <summary>
        /// ExportParameters(false) returns only the public modulus and exponent, not the private
        /// parts of the key.
        /// </summary>
        public RSAParameters GetLicenseInfo ()
        {
            return this._rsa.ExportParameters(false);
        }
    }

    /// <summary>
    /// Streaming counterpart of WPLImporter with its own native object and RSA provider. Close and
    /// GetLastError reuse the plain importer routines.
    /// </summary>
    public class WPLStreamingImporter
    {
        private unsafe streamingImporter* importer;

        private bool _enabled;

        private RSACryptoServiceProvider _rsa;

        public unsafe WPLStreamingImporter()
        {
            this._enabled = false;
            this._rsa = new RSACryptoServiceProvider();
            void* pMemory = Module.@new(4312);
            bool constructed = false;
            streamingImporter* nativeImporter;
            try
            {
                if (pMemory != null)
                {
                    nativeImporter = Module.ConstructStreamingImporter((streamingImporter*) pMemory);
                }
                else
                {
                    nativeImporter = null;
                }
                constructed = true;
            }
            finally
            {
                if (constructed == false)
                    Module.delete(pMemory);
            }
            this.importer = nativeImporter;
        }

        public unsafe void Close ()
        {
            // The streaming importer pointer is cast to Importer* so the shared ImporterClose
            // routine can take it. GetLastError uses the same cast.
            Module.ImporterClose((Importer*) this.importer);
        }

        public unsafe string GetLastError (int MaxLen)
        {
            // Same buffer sizing as WPLImporter.GetLastError: MaxLen bytes plus one for the
            // terminator.
            sbyte* buffer = (sbyte*) Module.@new((uint)(MaxLen + 1));
            Module.ImporterGetLastError((Importer*) this.importer, buffer, MaxLen);
            string str = new string(buffer);
            Module.delete(buffer);
            return str;
        }

        public RSAParameters GetLicenseInfo ()
        {
            return this._rsa.ExportParameters(false);
        }
    }
}
