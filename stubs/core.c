/*
 * Stand-in for the robot and its native link library core.dll, built to libcore.so.
 * The robot is a device that these machines lack: this is a plain stand-in written from the calls
 * in src/Core.cs, not a rebuild of the real library. Its robots, with their accounts, settings and
 * live values, come from core.cfg in the folder given to System_SetConfigPath (one section a
 * robot); while the program runs, changes to the live values of that file are picked up and raised
 * as events. Every command the robot receives is appended to robot.trace in the same folder.
 */
#include <pthread.h>
#include <stdarg.h>
#include <stddef.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef struct { unsigned int Type; unsigned int Uint32; char *Msg; } CoreEvent;
typedef void (*CoreEventHandler)(CoreEvent *Event);

enum { CONNECTED = 1, CONFIG, WIRELESS_NETWORKS, POWER, CONNECTION_ERROR, AUTOPARKING, ACTIVATED_CHANGED, LOGS, BATTERY_OFF };
enum { ERROR_TIMEOUT = 1, ERROR_RECIPIENT_NOT_FOUND = 2, ERROR_AUTHENTICATION_FAILURE = 3 };
enum { BASE_NOT_FOUND = 1, CHARGING_ON_BASE = 2 };
enum { FILE_MUSIC = 64, FILE_FIRMWARE = 66 };

#define MAX_ROBOTS 16
#define TEXT 512
#define UPLOAD_CHUNK (256 * 1024)

typedef struct {
	char uid[64], ip[64], mac[64], serial[64], firmware[32], accounts[TEXT], remote_password[64];
	char direct_remote[8], port_forwarding[16], image_format[16], wireless_fav[TEXT], channel[8];
	char networks[TEXT], connected_user[64];
	int live[7];
	char logs[4096];
	char sound_event[8][TEXT];
} Robot;

/* live values, re-read from core.cfg while the program runs */
enum { BATTERY, CHARGING, ACTIVATED, SWITCHED_OFF, MOTION, BASE_FOUND, ERROR, LIVE_COUNT };
static const char *LiveKeys[LIVE_COUNT] = { "battery", "charging", "activated", "switched-off", "motion", "base-found", "error" };

#define FIELD(name, key) { key, offsetof(Robot, name), sizeof(((Robot *)0)->name) }
static const struct { const char *key; size_t offset, size; } Fields[] = {
	FIELD(uid, "uid"), FIELD(ip, "ip"), FIELD(mac, "mac"), FIELD(serial, "serial"),
	FIELD(firmware, "software-version"), FIELD(accounts, "accounts"), FIELD(remote_password, "remote-password"),
	FIELD(direct_remote, "direct-remote"), FIELD(port_forwarding, "port-forwarding"),
	FIELD(image_format, "remote-image-format"), FIELD(wireless_fav, "wireless-fav"),
	FIELD(channel, "default-wifi-channel"), FIELD(networks, "networks"), FIELD(connected_user, "connected-user"),
};
#define FIELD_COUNT (sizeof(Fields) / sizeof(Fields[0]))

typedef struct Queued { CoreEvent Event; struct Queued *Next; } Queued;

static pthread_mutex_t Lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t Wake = PTHREAD_COND_INITIALIZER;
static CoreEventHandler Handler;
static pthread_t Worker;
static int WorkerStarted;
static Queued *QueueHead, *QueueTail;

static char ConfigPath[1024] = "./";
static Robot Robots[MAX_ROBOTS];
static int FileLive[MAX_ROBOTS][LIVE_COUNT];
static int RobotCount, Loaded;
static struct timespec FileTime;
static long long FileSize = -1;

static int Current = -1, CurrentIsLocal, Discovering, MotionDetector;
static char CurrentLogin[64];
static FILE *Recording;
static long long AutoParkingAt, PlayingUntil, MusicSize;
static struct { int active, pos, id; long long size, sent; char file[TEXT]; } Upload;

static const unsigned char BlankJpeg[] = {
  0xff, 0xd8, 0xff, 0xe0, 0x00, 0x10, 0x4a, 0x46, 0x49, 0x46, 0x00, 0x01,
  0x01, 0x00, 0x00, 0x01, 0x00, 0x01, 0x00, 0x00, 0xff, 0xdb, 0x00, 0x43,
  0x00, 0x10, 0x0b, 0x0c, 0x0e, 0x0c, 0x0a, 0x10, 0x0e, 0x0d, 0x0e, 0x12,
  0x11, 0x10, 0x13, 0x18, 0x28, 0x1a, 0x18, 0x16, 0x16, 0x18, 0x31, 0x23,
  0x25, 0x1d, 0x28, 0x3a, 0x33, 0x3d, 0x3c, 0x39, 0x33, 0x38, 0x37, 0x40,
  0x48, 0x5c, 0x4e, 0x40, 0x44, 0x57, 0x45, 0x37, 0x38, 0x50, 0x6d, 0x51,
  0x57, 0x5f, 0x62, 0x67, 0x68, 0x67, 0x3e, 0x4d, 0x71, 0x79, 0x70, 0x64,
  0x78, 0x5c, 0x65, 0x67, 0x63, 0xff, 0xc0, 0x00, 0x0b, 0x08, 0x00, 0x08,
  0x00, 0x08, 0x01, 0x01, 0x11, 0x00, 0xff, 0xc4, 0x00, 0x14, 0x00, 0x01,
  0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
  0x00, 0x00, 0x00, 0x01, 0xff, 0xc4, 0x00, 0x14, 0x10, 0x01, 0x00, 0x00,
  0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
  0x00, 0x00, 0xff, 0xda, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3f, 0x00,
  0x1f, 0xff, 0xd9
};

static long long Now(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return (long long)t.tv_sec * 1000 + t.tv_nsec / 1000000;
}

/* Paths from the console use backslashes. */
static void LocalPath(char *Out, size_t Size, const char *In)
{
	snprintf(Out, Size, "%s", In ? In : "");
	for (char *p = Out; *p; p++)
		if (*p == '\\') *p = '/';
}

static void Trace(const char *Format, ...)
{
	char Name[1100];
	snprintf(Name, sizeof(Name), "%srobot.trace", ConfigPath);
	FILE *f = fopen(Name, "a");
	if (!f) return;
	va_list Args;
	va_start(Args, Format);
	vfprintf(f, Format, Args);
	va_end(Args);
	fputc('\n', f);
	fclose(f);
}

static void Post(unsigned int Type, unsigned int Value, const char *Msg)
{
	Queued *q = calloc(1, sizeof(Queued));
	q->Event.Type = Type;
	q->Event.Uint32 = Value;
	q->Event.Msg = Msg ? strdup(Msg) : NULL;
	if (QueueTail) QueueTail->Next = q; else QueueHead = q;
	QueueTail = q;
	pthread_cond_signal(&Wake);
}

static char *Trim(char *s)
{
	while (*s == ' ' || *s == '\t') s++;
	char *e = s + strlen(s);
	while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
	return s;
}

static void SetField(Robot *r, const char *Key, const char *Value)
{
	for (size_t i = 0; i < FIELD_COUNT; i++)
		if (!strcmp(Key, Fields[i].key)) {
			snprintf((char *)r + Fields[i].offset, Fields[i].size, "%s", Value);
			return;
		}
	for (int i = 0; i < LIVE_COUNT; i++)
		if (!strcmp(Key, LiveKeys[i])) r->live[i] = atoi(Value);
}

/* Reads core.cfg: one [section] a robot, "key = value" lines. */
static int ReadRobots(Robot *Out)
{
	char Name[1100], Line[1024];
	int n = -1;
	snprintf(Name, sizeof(Name), "%score.cfg", ConfigPath);
	FILE *f = fopen(Name, "r");
	if (!f) return 0;
	while (fgets(Line, sizeof(Line), f)) {
		char *s = Trim(Line);
		if (*s == 0 || *s == '#') continue;
		if (*s == '[') {
			if (++n >= MAX_ROBOTS) break;
			memset(&Out[n], 0, sizeof(Robot));
			Out[n].live[ACTIVATED] = 1;
			Out[n].live[ERROR] = -1;
			continue;
		}
		char *Eq = strchr(s, '=');
		if (n < 0 || !Eq) continue;
		*Eq = 0;
		SetField(&Out[n], Trim(s), Trim(Eq + 1));
	}
	fclose(f);
	return n < MAX_ROBOTS ? n + 1 : MAX_ROBOTS;
}

static int FileChanged(void)
{
	char Name[1100];
	struct stat st;
	snprintf(Name, sizeof(Name), "%score.cfg", ConfigPath);
	if (stat(Name, &st) != 0) return 0;
	if (st.st_mtim.tv_sec == FileTime.tv_sec && st.st_mtim.tv_nsec == FileTime.tv_nsec && st.st_size == FileSize)
		return 0;
	FileTime = st.st_mtim;
	FileSize = st.st_size;
	return 1;
}

static void EnsureLoaded(void)
{
	if (Loaded) return;
	FileChanged();
	RobotCount = ReadRobots(Robots);
	for (int i = 0; i < RobotCount; i++)
		memcpy(FileLive[i], Robots[i].live, sizeof(FileLive[i]));
	Loaded = 1;
}

static int PowerValue(Robot *r)
{
	return r->live[CHARGING] ? -(r->live[BATTERY] + 1) : r->live[BATTERY];
}

static void AddLog(Robot *r, int Code, const char *Param)
{
	size_t l = strlen(r->logs);
	snprintf(r->logs + l, sizeof(r->logs) - l, "log\t%ld\t%d\t%s\n", (long)time(NULL), Code, Param);
}

static void Disconnect(void)
{
	Current = -1;
	MotionDetector = 0;
	AutoParkingAt = PlayingUntil = 0;
	Upload.active = 0;
	if (Recording) fclose(Recording);
	Recording = NULL;
}

/* A live value edited in core.cfg is applied to the robot; the connected one raises its event. */
static void ApplyFileChanges(void)
{
	Robot Read[MAX_ROBOTS];
	int n = ReadRobots(Read);
	for (int i = 0; i < n && i < RobotCount; i++)
		for (int k = 0; k < LIVE_COUNT; k++) {
			int v = Read[i].live[k];
			if (v == FileLive[i][k]) continue;
			FileLive[i][k] = v;
			Robots[i].live[k] = v;
			if (i != Current) continue;
			Robot *r = &Robots[i];
			if (k == BATTERY || k == CHARGING) Post(POWER, (unsigned int)PowerValue(r), NULL);
			else if (k == ACTIVATED) Post(ACTIVATED_CHANGED, v, NULL);
			else if (k == SWITCHED_OFF && v) Post(BATTERY_OFF, 1, NULL);
			else if (k == ERROR && v >= 0) {
				Trace("link lost %d", v);
				Disconnect();
				Post(CONNECTION_ERROR, v, "link lost");
				return;
			}
		}
}

/* Runs one callback on a thread of its own that ends afterwards, so the runtime that the callback
 * enters detaches it again: a thread left attached while blocked here keeps Mono's exit waiting. */
static void *Deliver(void *Arg)
{
	CoreEvent *Event = Arg;
	if (Handler) Handler(Event);
	return NULL;
}

static void *WorkerMain(void *Arg)
{
	long long NextPoll = 0;
	(void)Arg;
	pthread_mutex_lock(&Lock);
	for (;;) {
		while (QueueHead) {
			Queued *q = QueueHead;
			QueueHead = q->Next;
			if (!QueueHead) QueueTail = NULL;
			pthread_t t;
			pthread_mutex_unlock(&Lock);
			if (pthread_create(&t, NULL, Deliver, &q->Event) == 0) pthread_join(t, NULL);
			free(q->Event.Msg);
			free(q);
			pthread_mutex_lock(&Lock);
		}
		long long t = Now();
		if (AutoParkingAt && t >= AutoParkingAt && Current >= 0) {
			Robot *r = &Robots[Current];
			AutoParkingAt = 0;
			if (r->live[BASE_FOUND]) {
				/* docked: charging, and deactivated until System_ChargeStop */
				r->live[CHARGING] = 1;
				r->live[ACTIVATED] = 0;
				Trace("auto-parking: base found, charging");
				Post(AUTOPARKING, CHARGING_ON_BASE, NULL);
				Post(POWER, (unsigned int)PowerValue(r), NULL);
				Post(ACTIVATED_CHANGED, 0, NULL);
			} else {
				Trace("auto-parking: base not found");
				Post(AUTOPARKING, BASE_NOT_FOUND, NULL);
			}
			continue;
		}
		if (Loaded && t >= NextPoll) {
			NextPoll = t + 250;
			if (FileChanged()) ApplyFileChanges();
			if (QueueHead) continue;
		}
		struct timespec Until;
		clock_gettime(CLOCK_REALTIME, &Until);
		Until.tv_nsec += 100 * 1000000L;
		if (Until.tv_nsec >= 1000000000L) { Until.tv_sec++; Until.tv_nsec -= 1000000000L; }
		pthread_cond_timedwait(&Wake, &Lock, &Until);
	}
	return NULL;
}

void System_Init(CoreEventHandler Function)
{
	pthread_mutex_lock(&Lock);
	Handler = Function;
	if (!WorkerStarted) {
		WorkerStarted = 1;
		pthread_create(&Worker, NULL, WorkerMain, NULL);
	}
	pthread_mutex_unlock(&Lock);
}

void System_SetConfigPath(const char *Path)
{
	pthread_mutex_lock(&Lock);
	LocalPath(ConfigPath, sizeof(ConfigPath) - 1, Path);
	size_t l = strlen(ConfigPath);
	if (l == 0 || ConfigPath[l - 1] != '/') strcat(ConfigPath, "/");
	Loaded = 0;
	pthread_mutex_unlock(&Lock);
}

int System_SetConfigParameter(const char *Name, const char *Value)
{
	pthread_mutex_lock(&Lock);
	Trace("System_SetConfigParameter %s=%s", Name, Value);
	pthread_mutex_unlock(&Lock);
	return 1;
}

int Discover_Start(void)
{
	pthread_mutex_lock(&Lock);
	EnsureLoaded();
	Discovering = 1;
	pthread_mutex_unlock(&Lock);
	return 1;
}

void Discover_Stop(void)
{
	pthread_mutex_lock(&Lock);
	Discovering = 0;
	pthread_mutex_unlock(&Lock);
}

int Discover_GetResultString(char *Result, int Length)
{
	char s[4096] = "";
	pthread_mutex_lock(&Lock);
	int Ok = Discovering;
	for (int i = 0; Ok && i < RobotCount; i++) {
		size_t l = strlen(s);
		snprintf(s + l, sizeof(s) - l, "%suid=%s,ip=%s", i ? "|" : "", Robots[i].uid, Robots[i].ip);
		l = strlen(s);
		if (Robots[i].connected_user[0])
			snprintf(s + l, sizeof(s) - l, ",connected-user=%s", Robots[i].connected_user);
	}
	pthread_mutex_unlock(&Lock);
	if (!Ok || (int)strlen(s) >= Length) return 0;
	strcpy(Result, s);
	return 1;
}

static int FindRobot(const char *Key, int ByIP)
{
	for (int i = 0; i < RobotCount; i++)
		if (!strcmp(ByIP ? Robots[i].ip : Robots[i].uid, Key) || (ByIP == 2 && !strcmp(Robots[i].uid, Key)))
			return i;
	return -1;
}

static int AccountMatches(const char *Accounts, const char *Login, const char *Password)
{
	char Pair[200];
	snprintf(Pair, sizeof(Pair), "%s:%s", Login, Password);
	size_t l = strlen(Pair);
	for (const char *p = Accounts; (p = strstr(p, Pair)) != NULL; p++)
		if ((p == Accounts || p[-1] == ';') && (p[l] == 0 || p[l] == ';')) return 1;
	return 0;
}

int System_Start(const char *URI, const char *Login, const char *Password)
{
	char Host[256];
	int i, Local = 0;
	pthread_mutex_lock(&Lock);
	EnsureLoaded();
	if (Current >= 0) Disconnect();
	Trace("System_Start %s %s", URI, Login);
	if (!strncmp(URI, "local:", 6)) {
		Local = 1;
		i = FindRobot(URI + 6, 1);
	} else if (!strncmp(URI, "remote:", 7)) {
		i = FindRobot(URI + 7, 0);
	} else if (!strncmp(URI, "direct:", 7)) {
		snprintf(Host, sizeof(Host), "%s", URI + 7);
		char *Colon = strrchr(Host, ':');
		if (Colon) *Colon = 0;
		i = FindRobot(Host, 2);
	} else {
		pthread_mutex_unlock(&Lock);
		return 0;
	}
	if (i < 0) {
		Post(CONNECTION_ERROR, Local ? ERROR_TIMEOUT : ERROR_RECIPIENT_NOT_FOUND, "robot not found");
	} else if (Robots[i].live[ERROR] >= 0) {
		Post(CONNECTION_ERROR, Robots[i].live[ERROR], "connection refused");
	} else if (!AccountMatches(Robots[i].accounts, Login, Password)) {
		AddLog(&Robots[i], 1, Login);
		Post(CONNECTION_ERROR, ERROR_AUTHENTICATION_FAILURE, "authentication failure");
	} else {
		AddLog(&Robots[i], 0, Login);
		Current = i;
		CurrentIsLocal = Local;
		snprintf(CurrentLogin, sizeof(CurrentLogin), "%s", Login);
		Post(CONNECTED, 0, NULL);
		Post(POWER, (unsigned int)PowerValue(&Robots[i]), NULL);
	}
	pthread_mutex_unlock(&Lock);
	return 1;
}

int System_Stop(void)
{
	pthread_mutex_lock(&Lock);
	if (Current >= 0) Trace("System_Stop");
	Disconnect();
	pthread_mutex_unlock(&Lock);
	return 1;
}

int System_IsConnected(void) { return Current >= 0; }
int System_IsLocalConnection(void) { return Current >= 0 && CurrentIsLocal; }

int System_GetFirmwareVersion(char *Result, int Length)
{
	pthread_mutex_lock(&Lock);
	int Ok = Current >= 0 && (int)strlen(Robots[Current].firmware) < Length;
	if (Ok) strcpy(Result, Robots[Current].firmware);
	pthread_mutex_unlock(&Lock);
	return Ok;
}

int System_GetActivatedState(void)
{
	pthread_mutex_lock(&Lock);
	int State = Current >= 0 && Robots[Current].live[ACTIVATED];
	pthread_mutex_unlock(&Lock);
	return State;
}

/* Commands: refused without a connection, traced as the robot received them. */
#define COMMAND(...) \
	pthread_mutex_lock(&Lock); \
	if (Current < 0) { pthread_mutex_unlock(&Lock); return 0; } \
	Trace(__VA_ARGS__);
#define DONE pthread_mutex_unlock(&Lock); return 1;

int System_Move(int Left, int Right) { COMMAND("System_Move %d %d", Left, Right) DONE }
int System_SetLedState(int ID, int State) { COMMAND("System_SetLedState %d %d", ID, State) DONE }
int Sound_SetVolume(int Volume) { COMMAND("Sound_SetVolume %d", Volume) DONE }
int Sound_Mute(int DoMute) { COMMAND("Sound_Mute %d", DoMute) DONE }
int System_SendMsg(int Type, const char *String) { COMMAND("System_SendMsg %d %s", Type, String) DONE }
int VoIP_Start(void) { COMMAND("VoIP_Start") DONE }
int VoIP_Stop(void) { COMMAND("VoIP_Stop") DONE }
int Video_RegisterFilter(int ID) { COMMAND("Video_RegisterFilter %d", ID) DONE }
int Video_UnregisterAllFilters(void) { COMMAND("Video_UnregisterAllFilters") DONE }
int Video_SetHandle(void *Handle) { (void)Handle; return 1; }

void Video_EnableMotionDetector(int Enabled)
{
	pthread_mutex_lock(&Lock);
	if (Current >= 0) {
		Trace("Video_EnableMotionDetector %d", Enabled);
		MotionDetector = Enabled;
	}
	pthread_mutex_unlock(&Lock);
}

int Video_GetMotionLevel(void)
{
	pthread_mutex_lock(&Lock);
	int Level = (Current >= 0 && MotionDetector) ? Robots[Current].live[MOTION] : 0;
	pthread_mutex_unlock(&Lock);
	return Level;
}

int Video_Snapshot(const char *Filename)
{
	char Name[1024];
	LocalPath(Name, sizeof(Name), Filename);
	COMMAND("Video_Snapshot %s", Name)
	FILE *f = fopen(Name, "wb");
	int Ok = f && fwrite(BlankJpeg, sizeof(BlankJpeg), 1, f) == 1;
	if (f) fclose(f);
	pthread_mutex_unlock(&Lock);
	return Ok;
}

int Record_Start(const char *Filename)
{
	char Name[1024];
	LocalPath(Name, sizeof(Name), Filename);
	COMMAND("Record_Start %s", Name)
	if (Recording) fclose(Recording);
	Recording = fopen(Name, "wb");
	pthread_mutex_unlock(&Lock);
	return Recording != NULL;
}

int Record_Stop(void)
{
	COMMAND("Record_Stop")
	if (Recording) fclose(Recording);
	Recording = NULL;
	DONE
}

int System_PlaySound(int ID)
{
	COMMAND("System_PlaySound %d%s%s", ID, ID >= 0 && ID < 8 && Robots[Current].sound_event[ID][0] ? " " : "",
		ID >= 0 && ID < 8 ? Robots[Current].sound_event[ID] : "")
	if (ID == FILE_MUSIC && MusicSize >= 0)
		PlayingUntil = Now() + 1000 + MusicSize / 500;
	DONE
}

int System_IsPlaying(void)
{
	pthread_mutex_lock(&Lock);
	int Playing = Current >= 0 && Now() < PlayingUntil;
	pthread_mutex_unlock(&Lock);
	return Playing;
}

int System_StopSound(void) { COMMAND("System_StopSound") PlayingUntil = 0; DONE }

int System_UploadFile(const char *LocalFilename, int RemoteFileID)
{
	char Name[TEXT];
	struct stat st;
	LocalPath(Name, sizeof(Name), LocalFilename);
	if (stat(Name, &st) != 0) return 0;
	COMMAND("System_UploadFile %d %s", RemoteFileID, Name)
	Upload.active = 1;
	Upload.pos = 0;
	Upload.id = RemoteFileID;
	Upload.size = st.st_size;
	Upload.sent = 0;
	snprintf(Upload.file, sizeof(Upload.file), "%s", Name);
	MusicSize = -1;
	DONE
}

/* Rises from 0 to 100 one chunk of the file a call, then gives -1 once the upload is done. */
int System_GetUploadPos(void)
{
	int Pos = -1;
	pthread_mutex_lock(&Lock);
	if (Upload.active && Upload.pos < 0) {
		Upload.active = 0;
		Trace("upload done %d %s", Upload.id, Upload.file);
		if (Current >= 0 && Upload.id >= 0 && Upload.id < 8)
			snprintf(Robots[Current].sound_event[Upload.id], TEXT, "%s", Upload.file);
		if (Upload.id == FILE_MUSIC) MusicSize = Upload.size;
	} else if (Upload.active) {
		Pos = Upload.pos;
		if (Pos >= 100) Upload.pos = -1;
		else {
			Upload.sent += UPLOAD_CHUNK;
			Upload.pos = Upload.sent >= Upload.size ? 100 : (int)(Upload.sent * 100 / Upload.size);
		}
	}
	pthread_mutex_unlock(&Lock);
	return Pos;
}

int AutoParking_Start(void) { COMMAND("AutoParking_Start") AutoParkingAt = Now() + 1500; DONE }
int AutoParking_Stop(void) { COMMAND("AutoParking_Stop") AutoParkingAt = 0; DONE }

int System_ChargeStop(void)
{
	COMMAND("System_ChargeStop")
	Robot *r = &Robots[Current];
	if (!r->live[ACTIVATED]) {
		r->live[ACTIVATED] = 1;
		r->live[CHARGING] = 0;
		Post(ACTIVATED_CHANGED, 1, NULL);
		Post(POWER, (unsigned int)PowerValue(r), NULL);
	}
	DONE
}

int System_GetConfig(void)
{
	char s[4096];
	COMMAND("System_GetConfig")
	Robot *r = &Robots[Current];
	snprintf(s, sizeof(s), "uid=%s&ip=%s&mac=%s&serial=%s&software-version=%s&accounts=%s&remote-password=%s"
		"&direct-remote=%s&port-forwarding=%s&remote-image-format=%s&wireless-fav=%s&default-wifi-channel=%s",
		r->uid, r->ip, r->mac, r->serial, r->firmware, r->accounts, r->remote_password, r->direct_remote,
		r->port_forwarding, r->image_format, r->wireless_fav, r->channel);
	Post(CONFIG, 0, s);
	DONE
}

/* Takes the "key=value&..." string of the robot page and keeps it for the next GetConfig and login. */
int System_SetConfig(const char *String)
{
	char s[4096];
	COMMAND("System_SetConfig %s", String)
	snprintf(s, sizeof(s), "%s", String);
	for (char *Token = strtok(s, "&"); Token; Token = strtok(NULL, "&")) {
		char *Eq = strchr(Token, '=');
		if (!Eq) continue;
		*Eq = 0;
		if (strcmp(Token, "ip") && strcmp(Token, "mac") && strcmp(Token, "serial") && strcmp(Token, "software-version"))
			SetField(&Robots[Current], Token, Eq + 1);
	}
	AddLog(&Robots[Current], 2, CurrentLogin);
	DONE
}

int System_GetLogs(void)
{
	char s[4200];
	COMMAND("System_GetLogs")
	snprintf(s, sizeof(s), "time\t%ld\n%s", (long)time(NULL), Robots[Current].logs);
	Post(LOGS, 0, s);
	DONE
}

int System_GetWirelessNetworks(void)
{
	COMMAND("System_GetWirelessNetworks")
	Post(WIRELESS_NETWORKS, 0, Robots[Current].networks);
	DONE
}
