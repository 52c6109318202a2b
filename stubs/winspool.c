/*
 * Stand-in for the Windows print spooler: the winspool.drv calls that PrintViewer's Win32 class
 * makes, built by gcc as libwinspool.drv.so, where Mono finds it for "winspool.drv".
 * It works on the store that the stand-ins for System.Printing and System.Management share (see
 * SpoolStore.cs): the folder named by PRINTVIEWER_SPOOL, else "spool" beside this library, with
 * index.txt (one printer or job a line, fields split by tabs) and one <job id>.spl data file a job.
 * The index is read afresh on each call and written back on each change. A failing call returns 0
 * and sets errno to the Windows error code, which Mono hands to Marshal.GetLastWin32Error.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef uint16_t WCHAR;
typedef uint16_t WORD;
typedef uint32_t DWORD;
typedef int BOOL;

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_SUPPORTED 50
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_INVALID_LEVEL 124
#define ERROR_INVALID_PRINTER_NAME 1801

#define JOB_STATUS_PAUSED 0x1
#define JOB_STATUS_SPOOLING 0x8
#define JOB_CONTROL_PAUSE 1
#define JOB_CONTROL_RESUME 2
#define JOB_CONTROL_CANCEL 3
#define JOB_CONTROL_RESTART 4
#define JOB_CONTROL_DELETE 5
#define DC_MEDIATYPENAMES 34
#define DC_MEDIATYPES 35
#define DM_FIELDS 0x2000F0D /* orientation, paper size, length and width, copies, quality, colour, media type */

typedef struct { WORD wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME;

typedef struct {
    WCHAR dmDeviceName[32];
    WORD dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    DWORD dmFields;
    short dmOrientation, dmPaperSize, dmPaperLength, dmPaperWidth, dmScale, dmCopies, dmDefaultSource, dmPrintQuality;
    short dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    WCHAR dmFormName[32];
    WORD dmLogPixels;
    DWORD dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmNup, dmDisplayFrequency, dmICMMethod, dmICMIntent;
    DWORD dmMediaType, dmDitherType, dmReserved1, dmReserved2, dmPanningWidth, dmPanningHeight;
} DEVMODEW;

typedef struct {
    DWORD JobId;
    WCHAR *pPrinterName, *pMachineName, *pUserName, *pDocument, *pDatatype, *pStatus;
    DWORD Status, Priority, Position, TotalPages, PagesPrinted;
    SYSTEMTIME Submitted;
} JOB_INFO_1W;

typedef struct {
    DWORD JobId;
    WCHAR *pPrinterName, *pMachineName, *pUserName, *pDocument, *pNotifyName, *pDatatype;
    WCHAR *pPrintProcessor, *pParameters, *pDriverName;
    DEVMODEW *pDevMode;
    WCHAR *pStatus;
    void *pSecurityDescriptor;
    DWORD Status, Priority, Position, StartTime, UntilTime, TotalPages, Size;
    SYSTEMTIME Submitted;
    DWORD Time, PagesPrinted;
} JOB_INFO_2W;

typedef struct { WCHAR *pDocName, *pOutputFile, *pDatatype; } DOC_INFO_1W;
typedef struct { WCHAR *pDatatype; DEVMODEW *pDevMode; DWORD DesiredAccess; } PRINTER_DEFAULTSW;

/* The fields of the index's lines; the first one says whether the line is a printer or a job */
enum { P_NAME = 1, P_PORT, P_STATE, P_PAGES_PER_MINUTE, P_RESOLUTION, P_DEFAULT, P_MEDIA };
enum { J_ID = 1, J_PRINTER, J_DOCUMENT, J_OWNER, J_DATATYPE, J_STATUS, J_PAGES, J_SUBMITTED,
       J_ORIENTATION, J_PAPER_WIDTH, J_PAPER_LENGTH, J_COPIES, J_COLOR, J_QUALITY, J_MEDIA, J_FIELDS };

typedef struct { char *f[J_FIELDS]; int n; } record;
typedef struct { record *r; int n; } store;

/* What a handle from OpenPrinterW knows: its printer, the job it reads or writes, and the defaults */
typedef struct {
    char printer[1024];
    DWORD job;
    long offset;
    int printing;
    char datatype[256];
    DEVMODEW devmode;
} handle;

static BOOL fail(int code)
{
    errno = code;
    return 0;
}

static void store_file(char *path, size_t size, const char *name)
{
    const char *folder = getenv("PRINTVIEWER_SPOOL");
    Dl_info info;
    char *slash;
    if (folder && *folder) {
        snprintf(path, size, "%s/%s", folder, name);
        return;
    }
    dladdr((void *)store_file, &info);
    snprintf(path, size, "%s", info.dli_fname);
    slash = strrchr(path, '/');
    snprintf(slash ? slash + 1 : path, size - (slash ? slash + 1 - path : 0), "spool/%s", name);
}

static void data_file(char *path, size_t size, DWORD job)
{
    char name[32];
    snprintf(name, sizeof name, "%u.spl", job);
    store_file(path, size, name);
}

static void load(store *s)
{
    char path[4096], line[8192], *rest, *field;
    FILE *fp;
    store_file(path, sizeof path, "index.txt");
    s->r = NULL;
    s->n = 0;
    if (!(fp = fopen(path, "r"))) return;
    while (fgets(line, sizeof line, fp)) {
        line[strcspn(line, "\r\n")] = 0;
        if (!*line) continue;
        s->r = realloc(s->r, (s->n + 1) * sizeof(record));
        s->r[s->n].n = 0;
        for (rest = line; (field = strsep(&rest, "\t")) && s->r[s->n].n < J_FIELDS;)
            s->r[s->n].f[s->r[s->n].n++] = strdup(field);
        s->n++;
    }
    fclose(fp);
}

/* Writes the index to a new file and moves it over the old one; a record with no fields is dropped */
static void save(store *s)
{
    char path[4096], temp[4200];
    FILE *fp;
    int i, k;
    store_file(path, sizeof path, "index.txt");
    snprintf(temp, sizeof temp, "%s.%d.%lx", path, getpid(), (unsigned long)&temp);
    if (!(fp = fopen(temp, "w"))) return;
    for (i = 0; i < s->n; i++)
        for (k = 0; k < s->r[i].n; k++) fprintf(fp, "%s%s", s->r[i].f[k], k + 1 < s->r[i].n ? "\t" : "\n");
    fclose(fp);
    rename(temp, path);
}

static void unload(store *s)
{
    int i, k;
    for (i = 0; i < s->n; i++)
        for (k = 0; k < s->r[i].n; k++) free(s->r[i].f[k]);
    free(s->r);
}

/* Tabs and line breaks in a value become spaces, as they would split the index's fields and lines */
static void set(record *r, int field, const char *value)
{
    char *c;
    free(r->f[field]);
    r->f[field] = strdup(value);
    for (c = r->f[field]; *c; c++)
        if (*c == '\t' || *c == '\n' || *c == '\r') *c = ' ';
}

static int is(const record *r, const char *kind, int fields)
{
    return r->n >= fields && !strcmp(r->f[0], kind);
}

static record *find_printer(store *s, const char *name)
{
    int i;
    for (i = 0; i < s->n; i++)
        if (is(&s->r[i], "printer", P_MEDIA + 1) && !strcmp(s->r[i].f[P_NAME], name)) return &s->r[i];
    return NULL;
}

/* The job with this id on this printer, and its place in the printer's queue counting from 1 */
static record *find_job(store *s, const char *printer, DWORD id, DWORD *position)
{
    int i;
    *position = 0;
    for (i = 0; i < s->n; i++)
        if (is(&s->r[i], "job", J_FIELDS) && !strcmp(s->r[i].f[J_PRINTER], printer)) {
            ++*position;
            if (strtoul(s->r[i].f[J_ID], NULL, 10) == id) return &s->r[i];
        }
    return NULL;
}

static void to_utf8(const WCHAR *w, char *out, size_t size)
{
    size_t n = 0;
    uint32_t c;
    for (; w && *w && n + 4 < size; w++) {
        c = *w;
        if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000) c = 0x10000 + ((c - 0xD800) << 10) + (*++w - 0xDC00);
        if (c < 0x80) out[n++] = c;
        else if (c < 0x800) out[n++] = 0xC0 | c >> 6;
        else if (c < 0x10000) out[n++] = 0xE0 | c >> 12;
        else out[n++] = 0xF0 | c >> 18;
        if (c >= 0x10000) out[n++] = 0x80 | (c >> 12 & 0x3F);
        if (c >= 0x800) out[n++] = 0x80 | (c >> 6 & 0x3F);
        if (c >= 0x80) out[n++] = 0x80 | (c & 0x3F);
    }
    out[n] = 0;
}

/* Writes s as UTF-16 into out, at most max WCHARs with the terminator; returns how many it needs */
static size_t to_utf16(const char *s, WCHAR *out, size_t max)
{
    size_t n = 0;
    uint32_t c;
    while (*s) {
        c = (unsigned char)*s++;
        if (c >= 0xF0) { c = (c & 7) << 18 | (s[0] & 0x3F) << 12 | (s[1] & 0x3F) << 6 | (s[2] & 0x3F); s += 3; }
        else if (c >= 0xE0) { c = (c & 0xF) << 12 | (s[0] & 0x3F) << 6 | (s[1] & 0x3F); s += 2; }
        else if (c >= 0xC0) { c = (c & 0x1F) << 6 | (s[0] & 0x3F); s += 1; }
        if (c >= 0x10000) {
            if (n + 2 < max) { out[n] = 0xD800 + ((c - 0x10000) >> 10); out[n + 1] = 0xDC00 + ((c - 0x10000) & 0x3FF); }
            n += 2;
        } else {
            if (n + 1 < max) out[n] = c;
            n++;
        }
    }
    if (max) out[n < max ? n : max - 1] = 0;
    return n + 1;
}

/* Copies s into the string area at *next and returns where it went */
static WCHAR *put(WCHAR **next, const char *s)
{
    WCHAR *at = *next;
    *next += to_utf16(s, at, (size_t)-1);
    return at;
}

static size_t text_size(const char **texts, int count)
{
    size_t size = 0;
    int i;
    for (i = 0; i < count; i++) size += to_utf16(texts[i], NULL, 0) * sizeof(WCHAR);
    return size;
}

static DWORD count_pages(const char *datatype, DWORD job)
{
    char path[4096];
    DWORD rec[2], pages = 0;
    FILE *fp;
    data_file(path, sizeof path, job);
    if (strncmp(datatype, "NT EMF", 6) || !(fp = fopen(path, "rb"))) return 0;
    /* EMF spool data: a header record, then records of an id and a size; pages hold whole EMF files */
    if (fread(rec, 4, 2, fp) == 2 && rec[0] == 0x10000 && !fseek(fp, rec[1], SEEK_SET))
        while (fread(rec, 4, 2, fp) == 2 && !fseek(fp, (rec[1] + 3) & ~3u, SEEK_CUR))
            if (rec[0] == 1 || (rec[0] >= 9 && rec[0] <= 12)) pages++;
    fclose(fp);
    return pages;
}

BOOL OpenPrinterW(const WCHAR *name, handle **out, const PRINTER_DEFAULTSW *defaults)
{
    handle h = {0};
    store s;
    DWORD position;
    char *job;
    BOOL found;
    to_utf8(name, h.printer, sizeof h.printer);
    if ((job = strstr(h.printer, ",Job "))) {
        *job = 0;
        h.job = strtoul(job + 5, NULL, 10);
    }
    load(&s);
    found = find_printer(&s, h.printer) && (!h.job || find_job(&s, h.printer, h.job, &position));
    unload(&s);
    if (!found) return fail(ERROR_INVALID_PRINTER_NAME);
    h.devmode.dmSize = sizeof(DEVMODEW);
    h.devmode.dmFields = DM_FIELDS;
    h.devmode.dmOrientation = h.devmode.dmCopies = h.devmode.dmColor = 1;
    h.devmode.dmPaperWidth = 2100;
    h.devmode.dmPaperLength = 2970;
    h.devmode.dmMediaType = 1;
    if (defaults && defaults->pDatatype) to_utf8(defaults->pDatatype, h.datatype, sizeof h.datatype);
    if (defaults && defaults->pDevMode) h.devmode = *defaults->pDevMode;
    *out = malloc(sizeof h);
    **out = h;
    return 1;
}

BOOL ClosePrinter(handle *h)
{
    if (!h) return fail(ERROR_INVALID_HANDLE);
    free(h);
    return 1;
}

BOOL GetJobW(handle *h, DWORD id, DWORD level, uint8_t *buffer, DWORD size, DWORD *needed)
{
    store s;
    record *j;
    DWORD position;
    char path[4096];
    struct stat data;
    struct tm t = {0};
    SYSTEMTIME submitted = {0};
    JOB_INFO_1W *one = (JOB_INFO_1W *)buffer;
    JOB_INFO_2W *two = (JOB_INFO_2W *)buffer;
    DEVMODEW *devmode;
    WCHAR *next;
    const char *texts[6];
    size_t base = level == 1 ? sizeof(JOB_INFO_1W) : sizeof(JOB_INFO_2W) + sizeof(DEVMODEW);
    if (!h) return fail(ERROR_INVALID_HANDLE);
    if (level != 1 && level != 2) return fail(ERROR_INVALID_LEVEL);
    load(&s);
    if (!(j = find_job(&s, h->printer, id, &position))) {
        unload(&s);
        return fail(ERROR_INVALID_PARAMETER);
    }
    texts[0] = j->f[J_PRINTER];
    texts[1] = j->f[J_OWNER];
    texts[2] = j->f[J_DOCUMENT];
    texts[3] = j->f[J_DATATYPE];
    texts[4] = "winprint";
    texts[5] = "";
    *needed = base + text_size(texts, 6);
    if (!buffer || size < *needed) {
        unload(&s);
        return fail(ERROR_INSUFFICIENT_BUFFER);
    }
    memset(buffer, 0, base);
    strptime(j->f[J_SUBMITTED], "%Y%m%d%H%M%S", &t);
    timegm(&t);
    submitted.wYear = t.tm_year + 1900;
    submitted.wMonth = t.tm_mon + 1;
    submitted.wDayOfWeek = t.tm_wday;
    submitted.wDay = t.tm_mday;
    submitted.wHour = t.tm_hour;
    submitted.wMinute = t.tm_min;
    submitted.wSecond = t.tm_sec;
    next = (WCHAR *)(buffer + base);
    if (level == 1) {
        one->JobId = id;
        one->pPrinterName = put(&next, texts[0]);
        one->pUserName = put(&next, texts[1]);
        one->pDocument = put(&next, texts[2]);
        one->pDatatype = put(&next, texts[3]);
        one->Status = strtoul(j->f[J_STATUS], NULL, 10);
        one->Priority = 1;
        one->Position = position;
        one->TotalPages = strtoul(j->f[J_PAGES], NULL, 10);
        one->Submitted = submitted;
    } else {
        devmode = (DEVMODEW *)(buffer + sizeof(JOB_INFO_2W));
        two->JobId = id;
        two->pPrinterName = put(&next, texts[0]);
        two->pUserName = two->pNotifyName = put(&next, texts[1]);
        two->pDocument = put(&next, texts[2]);
        two->pDatatype = put(&next, texts[3]);
        two->pPrintProcessor = put(&next, texts[4]);
        two->pParameters = two->pDriverName = put(&next, texts[5]);
        two->pDevMode = devmode;
        two->Status = strtoul(j->f[J_STATUS], NULL, 10);
        two->Priority = 1;
        two->Position = position;
        two->TotalPages = strtoul(j->f[J_PAGES], NULL, 10);
        data_file(path, sizeof path, id);
        two->Size = stat(path, &data) ? 0 : data.st_size;
        two->Submitted = submitted;
        to_utf16(j->f[J_PRINTER], devmode->dmDeviceName, 32);
        devmode->dmSpecVersion = 0x401;
        devmode->dmSize = sizeof(DEVMODEW);
        devmode->dmFields = DM_FIELDS;
        devmode->dmOrientation = atoi(j->f[J_ORIENTATION]);
        devmode->dmPaperWidth = atoi(j->f[J_PAPER_WIDTH]);
        devmode->dmPaperLength = atoi(j->f[J_PAPER_LENGTH]);
        devmode->dmCopies = atoi(j->f[J_COPIES]);
        devmode->dmColor = atoi(j->f[J_COLOR]);
        devmode->dmPrintQuality = atoi(j->f[J_QUALITY]);
        devmode->dmMediaType = strtoul(j->f[J_MEDIA], NULL, 10);
    }
    unload(&s);
    return 1;
}

/* Moves the job to the given place in its printer's queue; past the end it goes last */
static void move_job(store *s, record *job, DWORD position)
{
    record moved = *job;
    int from = job - s->r, to = s->n - 1, i;
    DWORD seen = 0;
    memmove(&s->r[from], &s->r[from + 1], (s->n - from - 1) * sizeof(record));
    for (i = 0; i < s->n - 1; i++)
        if (is(&s->r[i], "job", J_FIELDS) && !strcmp(s->r[i].f[J_PRINTER], moved.f[J_PRINTER]) && ++seen == position) {
            to = i;
            break;
        }
    memmove(&s->r[to + 1], &s->r[to], (s->n - 1 - to) * sizeof(record));
    s->r[to] = moved;
}

BOOL SetJobW(handle *h, DWORD id, DWORD level, const JOB_INFO_1W *info, DWORD command)
{
    store s;
    record *j;
    DWORD status, position;
    char text[1024], path[4096];
    if (!h) return fail(ERROR_INVALID_HANDLE);
    load(&s);
    if (!(j = find_job(&s, h->printer, id, &position))) {
        unload(&s);
        return fail(ERROR_INVALID_PARAMETER);
    }
    status = strtoul(j->f[J_STATUS], NULL, 10);
    if (level == 0 && (command == JOB_CONTROL_PAUSE || command == JOB_CONTROL_RESUME)) {
        snprintf(text, sizeof text, "%u", command == JOB_CONTROL_PAUSE ? status | JOB_STATUS_PAUSED : status & ~JOB_STATUS_PAUSED);
        set(j, J_STATUS, text);
    } else if (level == 0 && (command == JOB_CONTROL_CANCEL || command == JOB_CONTROL_DELETE)) {
        data_file(path, sizeof path, id);
        unlink(path);
        j->n = 0;
    } else if (level == 1) {
        if (info->pDocument) {
            to_utf8(info->pDocument, text, sizeof text);
            set(j, J_DOCUMENT, text);
        }
        if (info->Position && info->Position != position) move_job(&s, j, info->Position);
    } else if (level != 0 || command != JOB_CONTROL_RESTART) {
        unload(&s);
        return fail(level ? ERROR_INVALID_LEVEL : ERROR_INVALID_PARAMETER);
    }
    save(&s);
    unload(&s);
    return 1;
}

BOOL ReadPrinter(handle *h, void *buffer, DWORD size, DWORD *read)
{
    char path[4096];
    FILE *fp;
    if (!h || !h->job || h->printing) return fail(ERROR_INVALID_HANDLE);
    data_file(path, sizeof path, h->job);
    if (!(fp = fopen(path, "rb"))) return fail(ERROR_FILE_NOT_FOUND);
    fseek(fp, h->offset, SEEK_SET);
    *read = fread(buffer, 1, size, fp);
    fclose(fp);
    h->offset += *read;
    return 1;
}

DWORD StartDocPrinterW(handle *h, DWORD level, const DOC_INFO_1W *doc)
{
    store s;
    record *r;
    DWORD id = 0;
    int i;
    char text[J_FIELDS][1024], path[4096];
    time_t now = time(NULL);
    FILE *fp;
    if (!h || h->job) return fail(ERROR_INVALID_HANDLE);
    if (level != 1) return fail(ERROR_INVALID_LEVEL);
    load(&s);
    for (i = 0; i < s.n; i++)
        if (is(&s.r[i], "job", J_FIELDS) && strtoul(s.r[i].f[J_ID], NULL, 10) > id) id = strtoul(s.r[i].f[J_ID], NULL, 10);
    id++;
    snprintf(text[0], 1024, "job");
    snprintf(text[J_ID], 1024, "%u", id);
    snprintf(text[J_PRINTER], 1024, "%s", h->printer);
    to_utf8(doc->pDocName, text[J_DOCUMENT], 1024);
    snprintf(text[J_OWNER], 1024, "%s", getenv("USER") ? getenv("USER") : "user");
    to_utf8(doc->pDatatype, text[J_DATATYPE], 1024);
    if (!doc->pDatatype) snprintf(text[J_DATATYPE], 1024, "%s", *h->datatype ? h->datatype : "RAW");
    snprintf(text[J_STATUS], 1024, "%u", JOB_STATUS_SPOOLING);
    snprintf(text[J_PAGES], 1024, "0");
    strftime(text[J_SUBMITTED], 1024, "%Y%m%d%H%M%S", gmtime(&now));
    snprintf(text[J_ORIENTATION], 1024, "%d", h->devmode.dmOrientation);
    snprintf(text[J_PAPER_WIDTH], 1024, "%d", h->devmode.dmPaperWidth);
    snprintf(text[J_PAPER_LENGTH], 1024, "%d", h->devmode.dmPaperLength);
    snprintf(text[J_COPIES], 1024, "%d", h->devmode.dmCopies);
    snprintf(text[J_COLOR], 1024, "%d", h->devmode.dmColor);
    snprintf(text[J_QUALITY], 1024, "%d", h->devmode.dmPrintQuality);
    snprintf(text[J_MEDIA], 1024, "%u", h->devmode.dmMediaType);
    s.r = realloc(s.r, (s.n + 1) * sizeof(record));
    r = &s.r[s.n++];
    for (r->n = 0; r->n < J_FIELDS; r->n++) {
        r->f[r->n] = NULL;
        set(r, r->n, text[r->n]);
    }
    data_file(path, sizeof path, id);
    if (!(fp = fopen(path, "wb"))) {
        unload(&s);
        return fail(ERROR_FILE_NOT_FOUND);
    }
    fclose(fp);
    save(&s);
    unload(&s);
    h->job = id;
    h->printing = 1;
    return id;
}

BOOL WritePrinter(handle *h, const void *buffer, DWORD size, DWORD *written)
{
    char path[4096];
    FILE *fp;
    if (!h || !h->printing) return fail(ERROR_INVALID_HANDLE);
    data_file(path, sizeof path, h->job);
    if (!(fp = fopen(path, "ab"))) return fail(ERROR_FILE_NOT_FOUND);
    *written = fwrite(buffer, 1, size, fp);
    fclose(fp);
    return 1;
}

/* Ends the document: the job stops spooling and its pages are counted */
BOOL EndDocPrinter(handle *h)
{
    store s;
    record *j;
    DWORD position;
    char text[32];
    if (!h || !h->printing) return fail(ERROR_INVALID_HANDLE);
    load(&s);
    if ((j = find_job(&s, h->printer, h->job, &position))) {
        snprintf(text, sizeof text, "%lu", strtoul(j->f[J_STATUS], NULL, 10) & ~JOB_STATUS_SPOOLING);
        set(j, J_STATUS, text);
        snprintf(text, sizeof text, "%u", count_pages(j->f[J_DATATYPE], h->job));
        set(j, J_PAGES, text);
        save(&s);
    }
    unload(&s);
    h->job = 0;
    h->printing = 0;
    return 1;
}

/* The driver's media types: their codes (DWORDs) or their names (64 WCHARs each), as "code:name;..." */
int DeviceCapabilitiesW(const WCHAR *device, const WCHAR *port, WORD capability, WCHAR *output, const DEVMODEW *devmode)
{
    store s;
    record *p;
    char name[1024], *list, *rest, *item, *text;
    int count = 0;
    if (capability != DC_MEDIATYPES && capability != DC_MEDIATYPENAMES) return fail(ERROR_NOT_SUPPORTED) - 1;
    to_utf8(device, name, sizeof name);
    load(&s);
    if (!(p = find_printer(&s, name))) {
        unload(&s);
        return fail(ERROR_INVALID_PRINTER_NAME) - 1;
    }
    list = rest = strdup(p->f[P_MEDIA]);
    while ((item = strsep(&rest, ";")))
        if ((text = strchr(item, ':'))) {
            *text++ = 0;
            if (output && capability == DC_MEDIATYPES) ((DWORD *)output)[count] = strtoul(item, NULL, 10);
            if (output && capability == DC_MEDIATYPENAMES) to_utf16(text, output + 64 * count, 64);
            count++;
        }
    free(list);
    unload(&s);
    return count;
}
