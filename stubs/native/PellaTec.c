/* Plain stand-in for the native waveform-file module (PellaTec), not the real one: only the functions the Data wrapper calls. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    double rate, freq, scal, peakPower, rms, modFilter, outputFilter, modAtten;
    int resolution, alcHoldRouting, altPowerRouting, pulseRouting, highCrest, autoAtten;
    int markerPolarity[4];
    char *text;
} HeaderInfo;

typedef struct { int written; } Exporter;
typedef struct { FILE *file; } streamingExporter;
typedef struct { FILE *file; char lastError[256]; } Importer;

/* the wrapper allocates these sizes with new() and constructs in place */
_Static_assert(sizeof(HeaderInfo) <= 168 && sizeof(Exporter) <= 92 && sizeof(streamingExporter) <= 128
    && sizeof(Importer) <= 4304, "object larger than the wrapper allocates");

void *new(unsigned int size) { return malloc(size); }
void delete(void *memory) { free(memory); }

HeaderInfo *ConstructHeaderInfo(HeaderInfo *info) { memset(info, 0, sizeof *info); return info; }
void HeaderInfoSetRate(HeaderInfo *info, double value) { info->rate = value; }
void HeaderInfoSetFreq(HeaderInfo *info, double value) { info->freq = value; }
void HeaderInfoSetScal(HeaderInfo *info, double value) { info->scal = value; }
void HeaderInfoSetPeakPower(HeaderInfo *info, double value) { info->peakPower = value; }
void HeaderInfoSetRms(HeaderInfo *info, double value) { info->rms = value; }
void HeaderInfoSetResolution(HeaderInfo *info, int value) { info->resolution = value; }
void HeaderInfoSetModFilter(HeaderInfo *info, double value) { info->modFilter = value; }
void HeaderInfoSetOutputFilter(HeaderInfo *info, double value) { info->outputFilter = value; }
void HeaderInfoSetModAtten(HeaderInfo *info, double value) { info->modAtten = value; }
void HeaderInfoSetAlcHoldRouting(HeaderInfo *info, int value) { info->alcHoldRouting = value; }
void HeaderInfoSetAltPowerRouting(HeaderInfo *info, int value) { info->altPowerRouting = value; }
void HeaderInfoSetPulseRouting(HeaderInfo *info, int value) { info->pulseRouting = value; }
void HeaderInfoSetHighCrest(HeaderInfo *info, int value) { info->highCrest = value; }
void HeaderInfoSetAutoAtten(HeaderInfo *info, int value) { info->autoAtten = value; }

/* markers are numbered 1 to 4 */
void HeaderInfoSetMarkerPolarity(HeaderInfo *info, int marker, int polarity)
{
    if (marker >= 1 && marker <= 4) info->markerPolarity[marker - 1] = polarity;
}

void HeaderInfoSetText(HeaderInfo *info, const char *text)
{
    free(info->text);
    info->text = text ? strdup(text) : NULL;
}

int HeaderInfoGetTextSize(HeaderInfo *info) { return info->text ? (int)strlen(info->text) : 0; }

/* creates the file and writes the header as name=value lines; NULL when it cannot be written */
static FILE *WriteHeader(const char *filename, const char *option, const HeaderInfo *h)
{
    FILE *f = fopen(filename, "w");
    if (!f) return NULL;
    fprintf(f, "option=%s\nrate=%.15g\nfreq=%.15g\nscal=%.15g\npeakpower=%.15g\nrms=%.15g\nresolution=%d\n"
        "text=%s\nmodfilter=%.15g\noutputfilter=%.15g\nmodatten=%.15g\nalcholdrouting=%d\naltpowerrouting=%d\n"
        "pulserouting=%d\nhighcrest=%d\nautoatten=%d\n",
        option, h->rate, h->freq, h->scal, h->peakPower, h->rms, h->resolution, h->text ? h->text : "",
        h->modFilter, h->outputFilter, h->modAtten, h->alcHoldRouting, h->altPowerRouting,
        h->pulseRouting, h->highCrest, h->autoAtten);
    for (int m = 0; m < 4; m++) fprintf(f, "marker%dpolarity=%d\n", m + 1, h->markerPolarity[m]);
    if (fflush(f) != 0) { fclose(f); return NULL; }
    return f;
}

Exporter *ConstructExporter(Exporter *e, const char *filename, const char *option, HeaderInfo *info)
{
    FILE *f = WriteHeader(filename, option, info);
    e->written = f != NULL && fclose(f) == 0;
    return e;
}

streamingExporter *ConstructStreamingExporter(streamingExporter *e, const char *filename, const char *option, HeaderInfo *info)
{
    e->file = WriteHeader(filename, option, info);
    return e;
}

static int StartRecord(streamingExporter *e, int length, double maxDataValue, int markerCount)
{
    if (!e->file) return 0;
    if (length >= 0) fprintf(e->file, "length=%d\nmaxdatavalue=%.15g\n", length, maxDataValue);
    fprintf(e->file, "markers=%d\n", markerCount);
    return fflush(e->file) == 0 && !ferror(e->file);
}

/* length not known yet: only the marker count is recorded */
unsigned char StreamingExporterStart(streamingExporter *e, int markerCount) { return StartRecord(e, -1, 0, markerCount); }

unsigned char StreamingExporterStartLength(streamingExporter *e, int length, double maxDataValue, int markerCount)
{
    return StartRecord(e, length, maxDataValue, markerCount);
}

Importer *ConstructImporter(Importer *imp) { imp->file = NULL; imp->lastError[0] = 0; return imp; }

/* the streaming importer is used as an importer by the wrapper */
Importer *ConstructStreamingImporter(Importer *imp) { return ConstructImporter(imp); }

void ImporterClose(Importer *imp)
{
    if (!imp->file) { strcpy(imp->lastError, "Close: no file is open"); return; }
    fclose(imp->file);
    imp->file = NULL;
}

/* copies at most maxLength characters of the last error; false when it was cut */
unsigned char ImporterGetLastError(Importer *imp, char *buffer, int maxLength)
{
    if (maxLength < 0) maxLength = 0;
    strncpy(buffer, imp->lastError, maxLength);
    buffer[maxLength] = 0;
    return strlen(imp->lastError) <= (size_t)maxLength;
}
