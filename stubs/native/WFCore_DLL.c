/* Plain stand-in for the waveform engine WFCore_DLL (projectCalc, projectCalcSize), not the real one: a simple OFDM generator driven by the parameter file. */
#define _GNU_SOURCE
#include <complex.h>
#include <locale.h>
#include <math.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NT 122                          /* tones of a band covered by the attenuation maps: -61..-1, 1..61 */
#define TONE(i) ((i) < 61 ? (i) - 61 : (i) - 60)
#define MAXS 4096

/* the program's delegate (int total, int complete, bool finished); StdCall is the only convention on x86-64 */
typedef void (*Callback)(int total, int complete, int finished);

typedef struct {
	long repeats, dead_first, dead_between, dead_last, rate, n_ce, n_sync[2], n_hdr, fcs_bits, tail_bits;
	long gen, pn_len, per_packet, send_mode, total_len, mac_gen, mac_len, scale, streaming, scr_seed;
	long pattern, scr_on, intl_on, cp, gi, tfc_index, hop, tsf, coding, cbps, conj;
	int tfc[6], n_tfc, cover[2][MAXS], n_cover[2], seed[32], n_seed, n_mac;
	unsigned char mac[MAXS];
	double map[3][NT];
	char file[1024];
	unsigned char *data; long n_data;   /* bytes of the user payload file */
	long pos; unsigned lfsr;            /* where the payload source stands */
} Seq;

static const struct { const char *k; size_t off; } KEYS[] = {
	{"number_repeats", offsetof(Seq, repeats)}, {"dead_time_before_1st_repeat", offsetof(Seq, dead_first)},
	{"dead_time_between_repeats", offsetof(Seq, dead_between)}, {"dead_time_after_last_repeat", offsetof(Seq, dead_last)},
	{"data_rate", offsetof(Seq, rate)}, {"number_ce_symbols", offsetof(Seq, n_ce)},
	{"number_packet_and_frame_sync_symbols_standard", offsetof(Seq, n_sync[0])},
	{"number_packet_and_frame_sync_symbols_streaming", offsetof(Seq, n_sync[1])},
	{"number_plcp_header_symbols", offsetof(Seq, n_hdr)}, {"number_payload_fcs_bits", offsetof(Seq, fcs_bits)},
	{"number_payload_tail_bits", offsetof(Seq, tail_bits)}, {"payload_gen_method", offsetof(Seq, gen)},
	{"payload_pn_code_length", offsetof(Seq, pn_len)}, {"payload_length_per_packet", offsetof(Seq, per_packet)},
	{"payload_file_send_mode", offsetof(Seq, send_mode)}, {"total_payload_length", offsetof(Seq, total_len)},
	{"mac_header_gen_method", offsetof(Seq, mac_gen)}, {"mac_header_length", offsetof(Seq, mac_len)},
	{"output_scale", offsetof(Seq, scale)}, {"standard_vs_streaming", offsetof(Seq, streaming)},
	{"scrambler_seed", offsetof(Seq, scr_seed)}, {"preamble_pattern", offsetof(Seq, pattern)},
	{"scrambler_enabled", offsetof(Seq, scr_on)}, {"interleaver_enabled", offsetof(Seq, intl_on)},
	{"cp_length", offsetof(Seq, cp)}, {"gi_length", offsetof(Seq, gi)},
	{"time_frequency_code_index", offsetof(Seq, tfc_index)}, {"hop_mode", offsetof(Seq, hop)},
	{"time_spread_factor", offsetof(Seq, tsf)}, {"coding_rate", offsetof(Seq, coding)},
	{"coded_bits_per_symbol", offsetof(Seq, cbps)}, {"conjugate_symmetric", offsetof(Seq, conj)},
};
static const int RATE[6][2] = {{1, 1}, {1, 3}, {1, 2}, {5, 8}, {3, 4}, {11, 32}};  /* coding_rate: off, 1/3, 1/2, 5/8, 3/4, 11/32 */

static struct {
	char out[1024], marker[1024], resp[1024];
	long fft, up, down, dead_first, dead_last, dead_between, n_seq;
	double skew, imb;
	Seq *seq; int found, literal;
	FILE *fo, *fm; uint32_t key;        /* output files and the keystream the program's TempFileMgr removes */
	double sum, peak; long long active; long total, done;
} P;

static void path(char *dst, const char *v)
{
	snprintf(dst, 1024, "%s", v);
	for (char *c = dst; !P.literal && *c; c++) if (*c == '\\') *c = '/';
}

static int dlist(const char *v, double *o, int max)  /* numbers with '.' or ',' as decimal sign */
{
	char *b = strdup(v), *p = b, *e; int n = 0;
	for (char *c = b; *c; c++) if (*c == ',') *c = '.';
	for (; n < max; p = e) { double x = strtod(p, &e); if (e == p) break; o[n++] = x; }
	free(b); return n;
}

static int ilist(const char *v, int *o, int max, int base)
{
	int n = 0; char *e;
	for (; n < max; v = e) { long x = strtol(v, &e, base); if (e == v) break; o[n++] = (int)x; }
	return n;
}

static void set(const char *k, const char *v)
{
	Seq *q = P.found ? &P.seq[P.found - 1] : NULL;
	double d; int t[MAXS];
	if (!strcmp(k, "start_sequence_number")) {
		P.seq = realloc(P.seq, ++P.found * sizeof(Seq));
		memset(&P.seq[P.found - 1], 0, sizeof(Seq));
		for (int i = 0; i < 3 * NT; i++) P.seq[P.found - 1].map[i / NT][i % NT] = 1.0;
	} else if (!q) {
		if (!strcmp(k, "output_filename")) path(P.out, v);
		else if (!strcmp(k, "marker_output_filename")) path(P.marker, v);
		else if (!strcmp(k, "response_filename")) path(P.resp, v);
		else if (!strcmp(k, "fft_order")) P.fft = atol(v);
		else if (!strcmp(k, "upsample_factor")) P.up = atol(v);
		else if (!strcmp(k, "downsample_factor")) P.down = atol(v);
		else if (!strcmp(k, "dead_time_before_1st_seq")) P.dead_first = atol(v);
		else if (!strcmp(k, "dead_time_after_last_seq")) P.dead_last = atol(v);
		else if (!strcmp(k, "dead_time_between_seqs")) P.dead_between = atol(v);
		else if (!strcmp(k, "iq_phase_scew") && dlist(v, &d, 1)) P.skew = d;
		else if (!strcmp(k, "iq_amplitude_imbalance") && dlist(v, &d, 1)) P.imb = d;
		else if (!strcmp(k, "number_of_sequences")) P.n_seq = atol(v);
	} else if (!strcmp(k, "payload_filename")) path(q->file, v);
	else if (!strcmp(k, "payload_pn_code_seed")) q->n_seed = ilist(v, q->seed, 32, 16);
	else if (!strcmp(k, "standard_cover_sequence")) q->n_cover[0] = ilist(v, q->cover[0], MAXS, 10);
	else if (!strcmp(k, "streaming_cover_sequence")) q->n_cover[1] = ilist(v, q->cover[1], MAXS, 10);
	else if (!strcmp(k, "time_frequency_code")) q->n_tfc = ilist(v, q->tfc, 6, 10);
	else if (!strncmp(k, "subcarrier_attenuation_map_", 27) && k[27] >= '0' && k[27] <= '2') {
		dlist(v, q->map[k[27] - '0'], NT);
	} else if (!strcmp(k, "mac_header_data")) {
		q->n_mac = ilist(v, t, MAXS, 16);
		for (int i = 0; i < q->n_mac; i++) q->mac[i] = (unsigned char)t[i];
	} else for (size_t i = 0; i < sizeof KEYS / sizeof *KEYS; i++)
		if (!strcmp(k, KEYS[i].k)) *(long *)((char *)q + KEYS[i].off) = atol(v);
}

static int load(Seq *q)  /* user payload file: hex bytes separated by white space */
{
	FILE *f = fopen(q->file, "r"); char tok[64];
	if (!f) return 0;
	while (fscanf(f, "%63s", tok) == 1) {
		char *e; long b = strtol(tok, &e, 16);
		if (*e || b < 0 || b > 255) { fclose(f); return 0; }
		q->data = realloc(q->data, q->n_data + 1);
		q->data[q->n_data++] = (unsigned char)b;
	}
	fclose(f);
	return q->n_data > 0;
}

static int lfsr(unsigned *s, int len)  /* PN9 x^9+x^5+1, PN15 x^15+x^14+1 */
{
	int b = ((*s >> (len - 1)) ^ (*s >> (len == 9 ? 4 : 13))) & 1;
	*s = ((*s << 1) | b) & ((1u << len) - 1);
	return b;
}

static int pn_byte(unsigned *s, int len)
{
	int b = 0;
	for (int i = 0; i < 8; i++) b = (b << 1) | lfsr(s, len);
	return b;
}

static long packets(const Seq *q)
{
	long n = q->gen == 1 ? q->n_data : q->gen == 3 ? ((1L << q->pn_len) + 6) / 8 : q->per_packet;
	if (q->send_mode) return q->repeats;                 /* repeat the source up to the total length */
	return q->per_packet ? (n + q->per_packet - 1) / q->per_packet : 1;   /* send the source until done */
}

static long payload_len(const Seq *q, long r)
{
	long n = q->send_mode ? q->total_len : q->gen == 1 ? q->n_data : q->gen == 3 ? ((1L << q->pn_len) + 6) / 8 : q->per_packet;
	n -= r * q->per_packet;
	return n < 0 ? 0 : n < q->per_packet ? n : q->per_packet;
}

/* symbols of packet r: sync, channel estimation, PLCP header, payload */
static void symbols(const Seq *q, long r, long *ns, long *nh, long *np)
{
	long len = payload_len(q, r), bits = len ? 8 * len + q->fcs_bits + q->tail_bits : 0;
	long per6 = 6 * q->cbps * RATE[q->coding][0];    /* coded bits of 6 symbols times the rate */
	*ns = q->n_sync[q->streaming && r > 0];
	*nh = q->n_hdr == 65535 ? 12 : q->n_hdr;
	*np = 6 * ((bits * RATE[q->coding][1] * q->tsf + per6 - 1) / per6);
}

static long base_len(const Seq *q) { long N = 1L << P.fft; return q->cp * N / 128 + N + q->gi * N / 128; }
static long out_len(long base) { return (base * P.up + P.down - 1) / P.down; }
static long ns_samples(long ns) { return lround(ns * 1e-9 * (1L << P.fft) * 4.125e6 * P.up / P.down); }

static long long seq_samples(const Seq *q, long long *active)
{
	long long n = ns_samples(q->dead_first) + ns_samples(q->dead_last);
	for (long r = 0, ns, nh, np, a; r < packets(q); r++) {
		symbols(q, r, &ns, &nh, &np);
		a = out_len((ns + q->n_ce + nh + np) * base_len(q));
		n += a + (r ? ns_samples(q->dead_between) : 0);
		*active += a;
	}
	return n;
}

static void emit(double complex v, int marker)
{
	double i = creal(v), qv = P.imb * (cimag(v) * cos(P.skew) + creal(v) * sin(P.skew));
	int s[2] = {(int)lround(fmax(-32768, fmin(32767, i))), (int)lround(fmax(-32768, fmin(32767, qv)))};
	unsigned char b[4] = {(unsigned char)(s[0] >> 8), (unsigned char)s[0], (unsigned char)(s[1] >> 8), (unsigned char)s[1]};
	for (int k = 0; k < 4; k++) { P.key = P.key * 0x33F9A32Bu + 0x391C57A2u; b[k] ^= P.key & 0xFF; }
	fwrite(b, 1, 4, P.fo);
	fputc(marker, P.fm);
	if (marker) {
		double p = (double)s[0] * s[0] + (double)s[1] * s[1];
		P.sum += p; P.active++;
		if (p > P.peak) P.peak = p;
	}
}

static void dead(long ns) { for (long n = ns_samples(ns); n > 0; n--) emit(0, 0); }

static void ifft(double complex *x, long n)
{
	for (long i = 1, j = 0; i < n; i++) {
		long b = n >> 1;
		for (; j & b; b >>= 1) j ^= b;
		j |= b;
		if (i < j) { double complex t = x[i]; x[i] = x[j]; x[j] = t; }
	}
	for (long len = 2; len <= n; len <<= 1)
		for (long i = 0; i < n; i += len)
			for (long k = 0; k < len / 2; k++) {
				double complex w = cexp(2 * M_PI * I * k / len), a = x[i + k], b = x[i + k + len / 2] * w;
				x[i + k] = a + b; x[i + k + len / 2] = a - b;
			}
}

/* coded bit c of slots: the n bits repeated evenly to fill the slots, whitened by a hash of c */
static int bit_at(const unsigned char *b, long n, long c, long slots)
{
	uint32_t h = (uint32_t)c * 0x9E3779B1u;
	h = (h ^ (h >> 15)) * 0x85EBCA77u;
	return (n ? b[c * n / slots] : 0) ^ ((h ^ (h >> 13)) & 1);
}

/* tones of a header or payload symbol: QPSK from the bits spread over all slots, pilots, guards copying edge data */
static void data_tones(const Seq *q, double complex *v, const unsigned char *b, long n, long u, long slots)
{
	int U = q->conj ? 50 : 100, d = 0;
	double complex val[100];
	for (int i = 0; i < U; i++) {
		long c = 2 * (u * U + (q->intl_on ? i * 7 % U : i));
		val[i] = ((1 - 2 * bit_at(b, n, c, slots)) + I * (1 - 2 * bit_at(b, n, c + 1, slots))) / sqrt(2);
	}
	for (int i = 0; i < NT; i++) {
		int a = abs(TONE(i));
		if (a > 56) continue;
		if (a % 10 == 5) v[i] = (1 + I) / sqrt(2) * (((u + a / 10) & 1) ? -1 : 1);
		else v[i] = q->conj && i > 60 ? conj(v[121 - i]) : val[d++ % U];
	}
	for (int i = 0; i < NT; i++) if (abs(TONE(i)) > 56) v[i] = v[i < 61 ? i + 5 : i - 5];
}

static void packet(Seq *q, long r)
{
	long ns, nh, np, N = 1L << P.fft, cpB = q->cp * N / 128, L = base_len(q);
	long len = payload_len(q, r), nb = len ? 8 * len + q->fcs_bits + q->tail_bits : 0, nhb = 8 * (4 + q->mac_len);
	symbols(q, r, &ns, &nh, &np);
	long nsym = ns + q->n_ce + nh + np;
	unsigned char *pb = calloc(nb + 1, 1), *hb = calloc(nhb, 1), hdr[4] = {q->rate, len >> 8, len, q->scr_seed};
	double complex *x = calloc(nsym * L + 1, sizeof *x), *X = malloc(N * sizeof *X), v[NT], ref[2][NT];
	uint32_t crc = 0xFFFFFFFF;
	unsigned s = 0x7FFF;
	for (long i = 0; i < len; i++) {     /* payload bytes from the source, FCS (CRC-32), tail bits of zero */
		int byte = q->gen == 1 ? q->data[q->pos++ % q->n_data] : q->gen == 2 ? 0xAA : q->gen == 3 ? pn_byte(&q->lfsr, q->pn_len) : q->gen == 4 ? 0xFF : 0;
		crc ^= byte;
		for (int k = 0; k < 8; k++) { pb[8 * i + k] = (byte >> (7 - k)) & 1; crc = (crc >> 1) ^ (0xEDB88320 & -(crc & 1)); }
	}
	for (long k = 0; k < q->fcs_bits && len; k++) pb[8 * len + k] = k < 32 ? (~crc >> (31 - k)) & 1 : 0;
	unsigned sc = (q->scr_seed + 1) * 0x1249 & 0x7FFF;
	for (long k = 0; q->scr_on && k < 8 * len + q->fcs_bits && len; k++) pb[k] ^= lfsr(&sc, 15);
	for (long j = 0; j < nhb / 8; j++) {   /* PLCP header: rate, length, scrambler seed, MAC header */
		int byte = j < 4 ? hdr[j] : q->mac_gen == 2 ? pn_byte(&s, 15) : j - 4 < q->n_mac ? q->mac[j - 4] : 0;
		for (int k = 0; k < 8; k++) hb[8 * j + k] = (byte >> (7 - k)) & 1;
	}
	s = (q->pattern * 0x0F1F + 1) & 0x7FFF;
	for (int t = 0; t < 2; t++) for (int i = 0; i < NT; i++) ref[t][i] = lfsr(&s, 15) ? 1 : -1;  /* preamble, CE */
	for (long k = 0; k < nsym; k++) {
		int band = q->tfc[(q->tfc_index + k) % q->n_tfc], pay = k >= nsym - np, silent = 0;
		if (q->hop && band != q->tfc[0]) { if (q->hop == 2 && pay) band = q->tfc[0]; else silent = 1; }
		if (k < ns) for (int i = 0; i < NT; i++) v[i] = ref[0][i] * (k < q->n_cover[q->streaming && r > 0] ? q->cover[q->streaming && r > 0][k] : 1);
		else if (k < ns + q->n_ce) memcpy(v, ref[1], sizeof v);
		else if (!pay) data_tones(q, v, hb, nhb, (k - ns - q->n_ce) / q->tsf, ((nh + q->tsf - 1) / q->tsf) * (q->conj ? 100 : 200));
		else data_tones(q, v, pb, nb, (k - nsym + np) / q->tsf, ((np + q->tsf - 1) / q->tsf) * (q->conj ? 100 : 200));
		memset(X, 0, N * sizeof *X);
		for (int i = 0; i < NT && !silent; i++) X[((TONE(i) + (band - 2) * 128) % N + N) % N] = v[i] * q->map[band - 1][i] / sqrt(NT);
		ifft(X, N);
		double complex *o = x + k * L;
		for (long n = 0; n < cpB; n++) o[n] = X[N - cpB + n];
		memcpy(o + cpB, X, N * sizeof *X);      /* the zero-padded suffix stays zero */
	}
	double a = 32767.0 * q->scale / 100 / 4;   /* output_scale in % of full scale for 4 times the rms */
	for (long m = 0, n = out_len(nsym * L); m < n; m++) {   /* linear interpolation to upsample/downsample */
		long p = m * P.down, i = p / P.up;
		double f = (double)(p % P.up) / P.up;
		emit(a * (x[i] * (1 - f) + (i + 1 < nsym * L ? x[i + 1] : 0) * f), m ? 1 : 3);
	}
	free(pb); free(hb); free(x); free(X);
}

static int calc(const char *file, Callback cb, int gen)
{
	char *line = NULL; size_t cap = 0; ssize_t n;
	char p[1024];
	P.literal = !getenv("MONO_IOMAP");   /* map the program's backslashes as Mono does for it */
	path(p, file);
	FILE *f = fopen(p, "r");
	if (!f) return 0;
	while ((n = getline(&line, &cap, f)) > 0) {
		while (n && (line[n - 1] == '\n' || line[n - 1] == '\r')) line[--n] = 0;
		char *e = strchr(line, '=');
		if (e) { *e = 0; set(line, e + 1); }
	}
	free(line); fclose(f);
	if (*P.resp) remove(P.resp);
	if (!*P.resp || P.n_seq != P.found || P.fft < 7 || P.fft > 16 || P.up < 1 || P.down < 1) return 0;
	for (int i = 0; i < P.found; i++) {
		Seq *q = &P.seq[i];
		if (q->n_tfc < 1 || q->coding < 0 || q->coding > 5 || q->gen < 1 || q->gen > 5 || q->tsf < 1 || q->cp > 128) return 0;
		for (int k = 0; k < q->n_tfc; k++) if (q->tfc[k] < 1 || q->tfc[k] > 3) return 0;
		if (q->gen == 3 && q->pn_len != 9 && q->pn_len != 15) return 0;
		if (q->gen == 1 && !load(q)) return 0;
		if (q->cbps <= 0) q->cbps = q->conj ? 100 : 200;
		for (int k = 0; k < q->n_seed && k < q->pn_len; k++) q->lfsr |= (q->seed[k] & 1u) << k;
		P.total += packets(q);
	}
	long long sizes[P.found ? P.found : 1], active = 0, all = ns_samples(P.dead_first) + ns_samples(P.dead_last);
	for (int i = 0; i < P.found; i++) all += (sizes[i] = seq_samples(&P.seq[i], &active)) + (i ? ns_samples(P.dead_between) : 0);
	if (gen) {
		P.fo = fopen(P.out, "wb"); P.fm = fopen(P.marker, "wb"); P.key = 0x43431652;
		if (!P.fo || !P.fm) return 0;
		dead(P.dead_first);
		for (int i = 0; i < P.found; i++) {
			Seq *q = &P.seq[i];
			if (i) dead(P.dead_between);
			dead(q->dead_first);
			for (long r = 0; r < packets(q); r++) {
				if (r) dead(q->dead_between);
				packet(q, r);
				if (cb) cb((int)P.total, (int)++P.done, 0);
			}
			dead(q->dead_last);
		}
		dead(P.dead_last);
		int bad = fclose(P.fo) | fclose(P.fm);
		P.fo = P.fm = NULL;
		if (bad) return 0;
	}
	if (!(f = fopen(P.resp, "w"))) return 0;
	P.done = P.total;
	fprintf(f, "total_samples_in_project=%lld\nalc_active_samples_in_projects=%lld\n", all, active);
	if (gen && P.active)
		fprintf(f, "average_power=%.4f\ncrest_factor=%.4f\n", 10 * log10(P.sum / P.active / (32768.0 * 32768.0)), 10 * log10(P.peak * P.active / P.sum));
	for (int i = 0; i < P.found; i++) fprintf(f, "number_samples=%lld\n", sizes[i]);
	fclose(f);
	return 1;
}

static void run(const char *file, Callback cb, int gen)
{
	locale_t c = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0), old = uselocale(c);
	memset(&P, 0, sizeof P);
	P.imb = 1;
	if (file) calc(file, cb, gen);
	if (P.fo) fclose(P.fo);
	if (P.fm) fclose(P.fm);
	for (int i = 0; i < P.found; i++) free(P.seq[i].data);
	free(P.seq);
	if (cb) cb((int)P.total, (int)P.done, 1);
	uselocale(old); freelocale(c);
}

void projectCalc(const char *file, Callback cb) { run(file, cb, 1); }
void projectCalcSize(const char *file, Callback cb) { run(file, cb, 0); }
