/*
 * Stand-in for the vendor's agtsccompression.dll (AgtCompressFileToFile, AgtDecompressFileToFile)
 * called by ParseXML.CompressFileToFile / DecompressFileToFile. The vendor DLL can't be had; this
 * replacement really compresses with zlib (gzip format). Mapped to agtsccompression.dll by the
 * dllmap in Agilent.MVC.TransAxle.XMLDataHandling.dll.config.
 *
 * The C# side declares CharSet.Auto, which Mono marshals as UTF-8 on Linux, and a 64-bit `long`
 * result (C long on Linux x86_64). Returns 0 on success, non-zero on failure; on failure no output
 * file is left behind (ParseXML judges success by the output file existing).
 */
#include <stdio.h>
#include <zlib.h>

long AgtCompressFileToFile(const char *fileIn, const char *fileOut, int technique, float *ratio)
{
    char buf[65536];
    size_t n;
    long total = 0, rc = 0;
    FILE *in = fopen(fileIn, "rb");
    gzFile out;
    FILE *check;

    (void)technique;                        /* the vendor's method number; zlib has one method */
    if (ratio) *ratio = 0;
    if (!in) return 1;
    out = gzopen(fileOut, "wb9");
    if (!out) { fclose(in); return 2; }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0) {
        if (gzwrite(out, buf, (unsigned)n) != (int)n) { rc = 3; break; }
        total += (long)n;
    }
    if (ferror(in)) rc = 4;
    fclose(in);
    if (gzclose(out) != Z_OK) rc = 3;
    if (rc) { remove(fileOut); return rc; }
    check = fopen(fileOut, "rb");              /* ratio = compressed size / original size */
    if (check && ratio && total > 0) {
        fseek(check, 0, SEEK_END);
        *ratio = (float)ftell(check) / (float)total;
    }
    if (check) fclose(check);
    return 0;
}

long AgtDecompressFileToFile(const char *fileIn, const char *fileOut)
{
    char buf[65536];
    int n;
    long rc = 0;
    gzFile in = gzopen(fileIn, "rb");
    FILE *out;

    if (!in) return 1;
    n = gzread(in, buf, sizeof buf);
    if (n < 0 || gzdirect(in)) { gzclose(in); return 5; }   /* not a file made by AgtCompressFileToFile */
    out = fopen(fileOut, "wb");
    if (!out) { gzclose(in); return 2; }
    while (n > 0) {
        if (fwrite(buf, 1, (size_t)n, out) != (size_t)n) { rc = 3; break; }
        n = gzread(in, buf, sizeof buf);
    }
    if (n < 0) rc = 5;
    if (gzclose(in) != Z_OK && !rc) rc = 5;
    if (fclose(out) != 0 && !rc) rc = 3;
    if (rc) remove(fileOut);
    return rc;
}
