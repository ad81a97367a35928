/*
 * Stand-in for Windows' winmm.dll, built to libwinmm.so: the calls that src/WndMain.cs and
 * src/Joypad.cs import. PlaySound only checks the file and reports it on standard error (there is
 * no sound here). The joystick is a text file, joypad.cfg in the current folder, that a person or a
 * test edits while the program runs ("name", "x", "y", "z" and "buttons" lines, "key = value");
 * it is read again on every poll, and without it there is no joystick.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define JOYERR_NOERROR 0
#define JOYERR_PARMS 165
#define JOYERR_UNPLUGGED 167

typedef struct { unsigned int wXpos, wYpos, wZpos, wButtons; } JOYINFO;
typedef struct {
	unsigned short wMid, wPid;
	char szPname[32];
	unsigned int wXmin, wXmax, wYmin, wYmax, wZmin, wZmax, wNumButtons, wPeriodMin, wPeriodMax;
	unsigned int wRmin, wRmax, wUmin, wUmax, wVmin, wVmax, wCaps, wMaxAxes, wNumAxes, wMaxButtons;
	char szRegKey[32];
	char szOEMVxD[260];
} JOYCAPS;

int PlaySound(const char *Filename, void *Module, int Flags)
{
	char Name[1024];
	struct stat st;
	(void)Module;
	snprintf(Name, sizeof(Name), "%s", Filename ? Filename : "");
	for (char *p = Name; *p; p++)
		if (*p == '\\') *p = '/';
	if (stat(Name, &st) != 0) {
		fprintf(stderr, "PlaySound: file not found: %s\n", Name);
		return 0;
	}
	fprintf(stderr, "PlaySound: %s (flags 0x%x)\n", Name, Flags);
	return 1;
}

static int ReadJoypad(JOYINFO *Info, char *Name, size_t NameSize)
{
	char Line[256];
	FILE *f = fopen("joypad.cfg", "r");
	if (!f) return 0;
	memset(Info, 0, sizeof(*Info));
	Info->wXpos = Info->wYpos = Info->wZpos = 0x7fff;
	if (Name) snprintf(Name, NameSize, "Joypad");
	while (fgets(Line, sizeof(Line), f)) {
		char *Eq = strchr(Line, '=');
		if (!Eq) continue;
		char *Value = Eq + 1;
		while (*Value == ' ') Value++;
		Value[strcspn(Value, "\r\n")] = 0;
		if (!strncmp(Line, "name", 4) && Name) snprintf(Name, NameSize, "%s", Value);
		else if (Line[0] == 'x') Info->wXpos = strtoul(Value, NULL, 0);
		else if (Line[0] == 'y') Info->wYpos = strtoul(Value, NULL, 0);
		else if (Line[0] == 'z') Info->wZpos = strtoul(Value, NULL, 0);
		else if (!strncmp(Line, "buttons", 7)) Info->wButtons = strtoul(Value, NULL, 0);
	}
	fclose(f);
	return 1;
}

int joyGetNumDevs(void) { return 16; }

int joyGetPos(int ID, JOYINFO *Info)
{
	if (ID < 0 || ID >= 16) return JOYERR_PARMS;
	return (ID == 0 && ReadJoypad(Info, NULL, 0)) ? JOYERR_NOERROR : JOYERR_UNPLUGGED;
}

int joyGetDevCaps(int ID, JOYCAPS *Caps, unsigned int Size)
{
	JOYINFO Info;
	if (Size < sizeof(JOYCAPS) || ID != 0) return JOYERR_PARMS;
	memset(Caps, 0, sizeof(*Caps));
	if (!ReadJoypad(&Info, Caps->szPname, sizeof(Caps->szPname))) return JOYERR_UNPLUGGED;
	Caps->wXmax = Caps->wYmax = Caps->wZmax = 0xffff;
	Caps->wNumButtons = Caps->wMaxButtons = 32;
	Caps->wNumAxes = Caps->wMaxAxes = 3;
	snprintf(Caps->szRegKey, sizeof(Caps->szRegKey), "joystick");
	return JOYERR_NOERROR;
}
