/*
 * Declares the native entry points for building waveform headers, exporting and streaming sample
 * data and reading files back, plus one helper that turns a managed string into a native byte
 * string. The functions work on opaque handles. Each Construct call takes a pointer to storage for
 * a HeaderInfo, Exporter, streamingExporter, Importer or streamingImporter and returns a pointer,
 * and the setter, export and getter calls take that pointer as their first argument. Text goes in
 * as null-terminated sbyte buffers of the kind StringToCharStar builds, and the importer getters
 * hand values back through pointer arguments.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Agilent.SignalStudio.Data;

/// <summary>
/// Holds only static interop declarations and one helper; the handle types they pass around are the
/// empty structs in Agilent.SignalStudio.Data.
/// </summary>
internal class Module
{
    /// <summary>
    /// MarshalAs U1 reads the native result as a single byte, where a bool return would otherwise
    /// be marshalled as a four-byte Win32 BOOL. PreserveSig hands the native return straight back
    /// instead of mapping it to an exception, and SuppressUnmanagedCodeSecurity skips the
    /// unmanaged-code permission stack walk on each call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ValidateBuffer(byte* buffer);

    /// <summary>
    /// The @ prefix lets the C# keyword new serve as the method name; StringToCharStar uses the
    /// returned pointer as a byte buffer of the requested size.
    /// </summary>
    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint size);

    /// <summary>
    /// Returns the header pointer that the HeaderInfoSet calls and the exporter constructors take.
    /// </summary>
    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe HeaderInfo* ConstructHeaderInfo(HeaderInfo* info);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* memory);

    /// <summary>
    /// Like every HeaderInfoSet function, this takes the header pointer first and returns void, so
    /// no status comes back from the call.
    /// </summary>
    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetRate(HeaderInfo* info, double value);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetFreq(HeaderInfo* info, double value);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetScal(HeaderInfo* info, double value);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetPeakPower(HeaderInfo* info, double value);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetRms(HeaderInfo* info, double value);

    /// <summary>
    /// Resolution is passed as an int, unlike the double-valued setters around it.
    /// </summary>
    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetResolution(HeaderInfo* info, int resolution);

    /// <summary>
    /// text must be a null-terminated byte string such as StringToCharStar returns; a managed
    /// UTF-16 string cannot be passed here directly.
    /// </summary>
    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetText(HeaderInfo* info, sbyte* text);

    /// <summary>
    /// Unlike the importer getters, this returns its int as the call result instead of writing it
    /// through a pointer.
    /// </summary>
    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int HeaderInfoGetTextSize(HeaderInfo* info);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetModFilter(HeaderInfo* info, double value);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetOutputFilter(HeaderInfo* info, double value);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetModAtten(HeaderInfo* info, double value);

    /// <summary>
    /// The routing, crest and auto-attenuation settings travel as int values rather than bool.
    /// </summary>
    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetAlcHoldRouting(HeaderInfo* info, int value);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetAltPowerRouting(HeaderInfo* info, int value);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetPulseRouting(HeaderInfo* info, int value);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetHighCrest(HeaderInfo* info, int value);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetAutoAtten(HeaderInfo* info, int value);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void HeaderInfoSetMarkerPolarity(HeaderInfo* info, int marker, int polarity);

    /// <summary>
    /// filename and option are byte strings like those from StringToCharStar, and info is a header
    /// from ConstructHeaderInfo; the returned pointer is the handle ExporterExport takes.
    /// </summary>
    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Exporter* ConstructExporter(Exporter* exporter, sbyte* filename, sbyte* option, HeaderInfo* info);

    /// <summary>
    /// first, second and markers are raw pointers, so managed arrays must be pinned with fixed for
    /// the whole call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ExporterExport(Exporter* exporter, double* first, double* second, byte* markers, int length, int count);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe streamingExporter* ConstructStreamingExporter(streamingExporter* exporter, sbyte* filename, sbyte* option, HeaderInfo* info);

    /// <summary>
    /// Both Start declarations share one C# name; this one binds to the native export of the same
    /// name and takes only the marker count.
    /// </summary>
    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool StreamingExporterStart(streamingExporter* exporter, int markerCount);

    /// <summary>
    /// EntryPoint maps this overload to StreamingExporterStartLength, since a native export needs
    /// its own name while C# allows the overload.
    /// </summary>
    [DllImport("PellaTec", EntryPoint = "StreamingExporterStartLength")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool StreamingExporterStart(streamingExporter* exporter, int length, double maxDataValue, int markerCount);

    /// <summary>
    /// Takes sample pointers and a length per call like ExporterExport, but ends with a last flag
    /// instead of a count.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool StreamingExporterExport(streamingExporter* exporter, double* first, double* second, byte* markers, int length, bool last);

    /// <summary>
    /// Returns the importer handle that the Importer functions below take first.
    /// </summary>
    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Importer* ConstructImporter(Importer* importer);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ImporterClose(Importer* importer);

    /// <summary>
    /// These getters write their result through the pointer argument, so callers pass the address
    /// of a local; the returned byte, read as bool, is separate from that value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetLength(Importer* importer, int* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetMarkerCount(Importer* importer, int* value);

    /// <summary>
    /// buffer must have room for maxLength bytes; the text getters fill a caller buffer of stated
    /// capacity rather than returning a string.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetText(Importer* importer, sbyte* buffer, int maxLength);

    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetLastError(Importer* importer, sbyte* buffer, int maxLength);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetResolution(Importer* importer, int* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetRate(Importer* importer, double* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetFreq(Importer* importer, double* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetScal(Importer* importer, double* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetPeakPower(Importer* importer, double* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetRms(Importer* importer, double* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetAlcHoldRouting(Importer* importer, int* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetAltPowerRouting(Importer* importer, int* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetPulseRouting(Importer* importer, int* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetHighCrest(Importer* importer, int* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetModFilter(Importer* importer, double* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetOutputFilter(Importer* importer, double* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetModAtten(Importer* importer, double* value);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetAutoAtten(Importer* importer, int* value);

    /// <summary>
    /// marker selects which marker to read, and the polarity comes back through value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ImporterGetMarkerPolarity(Importer* importer, int marker, int* value);

    /// <summary>
    /// Returns a streaming importer handle; none of the declarations here take that handle.
    /// </summary>
    [DllImport("PellaTec")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe streamingImporter* ConstructStreamingImporter(streamingImporter* importer);

    /// <summary>
    /// The byte count sits between the two pointers, not after them as in memcpy, so arguments must
    /// follow this order.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CopyBlock(void* destination, uint size, void* source);

    public static unsafe sbyte* StringToCharStar (string s)
    {
        int index;
        int length = s.Length;
        // One extra byte for the terminator: "abc" asks for 4 bytes, and an empty string still
        // gets 1.
        sbyte* buffer = (sbyte*) @new((uint)(length + 1));
        index = 0;
        // The do-while body would run once even for an empty string and read s[0], so this guard
        // skips the loop when there are no characters.
        if (0 < length)
        {
            do
            {
                // The cast keeps only the low 8 bits of each UTF-16 unit: 'A' (65) stays 65,
                // U+00E9 (233) becomes -23, and characters above 255 lose their high byte.
                buffer[index] = (sbyte) s[index];
                index = index + 1;
            }
            while (index < length);
        }
        // Writes the terminator into the extra byte at index length.
        buffer[length] = 0;
        return buffer;
    }
}

namespace Agilent.SignalStudio.Data
{
    /// <summary>
    /// Opaque handle types with no fields: code here only holds pointers to them, so their layout
    /// belongs to the native library.
    /// </summary>
    internal struct HeaderInfo { } internal struct Exporter { } internal struct streamingExporter { } internal struct Importer { } internal struct streamingImporter { }
}
