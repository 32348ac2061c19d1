/*
 * Stand-in for the Windows shell (Shell32.dll and User32.dll), which this machine lacks. It exports
 * only what FileMaid calls: SHGetFileInfo (a blank 16x16 icon made by libgdiplus, and the type name
 * Windows gives a type with no program: "File Folder", "TXT File" or "File"; nothing for a path
 * of MAX_PATH characters or more), DestroyIcon, and a
 * plain OpenAs_RunDLL in place of the "Open With" dialog. The build links it as libShell32.so and
 * libUser32.so, the names Mono probes for beside FileMaid.exe.
 */
#include <stdio.h>
#include <string.h>
#include <ctype.h>
#include <stdint.h>

/* libgdiplus, which ships no header */
typedef struct {
	uint32_t GdiplusVersion;
	void *DebugEventCallback;
	int SuppressBackgroundThread;
	int SuppressExternalCodecs;
} GdiplusStartupInput;
extern int GdiplusStartup(unsigned long *token, const GdiplusStartupInput *input, void *output);
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
extern int GdipCreateHICONFromBitmap(void *bitmap, void **hicon);
extern int GdipDisposeImage(void *image);

#define FILE_ATTRIBUTE_DIRECTORY 16
#define MAX_PATH 260
#define PIXEL_FORMAT_32BPP_ARGB 0x26200A

/* SHFILEINFO as the shell lays it out, with one-byte characters */
typedef struct {
	void *hIcon;
	int iIcon;
	uint32_t dwAttributes;
	char szDisplayName[260];
	char szTypeName[80];
} ShellFileInfo;

static void *BlankIcon(void)
{
	void *bitmap = NULL;
	void *icon = NULL;
	if (GdipCreateBitmapFromScan0(16, 16, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) != 0) {
		/* GDI+ was not started yet in this process */
		GdiplusStartupInput input = {1, NULL, 0, 0};
		unsigned long token;
		GdiplusStartup(&token, &input, NULL);
		if (GdipCreateBitmapFromScan0(16, 16, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) != 0)
			return NULL;
	}
	GdipCreateHICONFromBitmap(bitmap, &icon);
	GdipDisposeImage(bitmap);
	return icon;
}

int SHGetFileInfo(const char *path, uint32_t attributes, ShellFileInfo *info, uint32_t size, uint32_t flags)
{
	const char *name = path;
	const char *p;
	const char *ext;
	int i;

	/* like the shell, no answer for a path of MAX_PATH characters or more */
	if (strlen(path) >= MAX_PATH)
		return 0;
	for (p = path; *p; p++)
		if (*p == '/' || *p == '\\')
			name = p + 1;
	memset(info, 0, sizeof(ShellFileInfo));
	info->hIcon = BlankIcon();
	info->dwAttributes = attributes;
	snprintf(info->szDisplayName, sizeof(info->szDisplayName), "%s", name);
	ext = strrchr(name, '.');
	if (attributes & FILE_ATTRIBUTE_DIRECTORY) {
		strcpy(info->szTypeName, "File Folder");
	} else if (ext == NULL || ext[1] == '\0') {
		strcpy(info->szTypeName, "File");
	} else {
		snprintf(info->szTypeName, sizeof(info->szTypeName) - 5, "%s", ext + 1);
		for (i = 0; info->szTypeName[i]; i++)
			info->szTypeName[i] = toupper((unsigned char)info->szTypeName[i]);
		strcat(info->szTypeName, " File");
	}
	return 1;
}

int DestroyIcon(void *icon)
{
	return icon != NULL && GdipDisposeImage(icon) == 0;
}

int OpenAs_RunDLL(void *window, uint32_t unknown1, const char *file, uint32_t unknown2)
{
	fprintf(stderr, "Open With: %s\n", file);
	return 0;
}
