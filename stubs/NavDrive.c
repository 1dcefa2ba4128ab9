/*
 * NavDrive.c: a simulated stand-in for the rangefinder and its native NavDrive driver.
 * The real device and driver cannot be had here. This file keeps one simulated device behind
 * exactly the entry points the client calls: a head turning in a rectangular room, an IMU and
 * a few housekeeping readings, all with a little pseudo-random noise. Built with gcc into
 * libNavDrive.so beside the program and the tests.
 */
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define SCAN_SIZE	360			/* samples per revolution */
#define AVG_SIZE	32			/* latest samples behind the average and deviation */
#define PARAM_COUNT	7

#define STATUS_LASER_ON		0x0001
#define STATUS_PARAM_VALID	0x0002

/* The device block. The client reads words 0 to 7 by offset, so they come first. */
typedef struct
{
	uint16_t	status;
	uint16_t	params[PARAM_COUNT];	/* far gain, close gain, threshold, APD voltage, cal dist gain, cal width gain, cal offset */
	uint16_t	stored[PARAM_COUNT];	/* the set kept by SaveParams */
	int32_t		rotPeriod;			/* ms per revolution */
	double		position;			/* head position, in samples */
	double		lastService;		/* ms, monotonic */
	int32_t		cycleTime;
	int32_t		lastIndex;
	double		scanDist[SCAN_SIZE];
	int32_t		scanWidth[SCAN_SIZE];
	double		recent[AVG_SIZE];
	int32_t		recentCount;
	uint32_t	seed;
	FILE		*file;
} CNavDriveIO;

enum { FAR_GAIN, CLOSE_GAIN, THRESHOLD, APD_VOLTAGE, CAL_DIST_GAIN, CAL_WIDTH_GAIN, CAL_OFFSET };

static const uint16_t kDefaultParams[PARAM_COUNT] = { 200, 100, 50, 180, 1000, 1000, 0 };

static double NowMs(void)
{
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	return now.tv_sec * 1000.0 + now.tv_nsec / 1000000.0;
}

/* noise in -1..1 */
static double Noise(CNavDriveIO *theIO)
{
	theIO->seed = theIO->seed * 1103515245u + 12345u;
	return ((theIO->seed >> 8) & 0xFFFF) / 32767.5 - 1.0;
}

/* range from the head to the walls of the room along the angle */
static double RoomRange(double theAngle)
{
	const double right = 70.0, left = 40.0, front = 45.0, back = 30.0;
	double c = cos(theAngle), s = sin(theAngle);
	double range = 1e9;
	if (c > 1e-9) range = fmin(range, right / c);
	if (c < -1e-9) range = fmin(range, left / -c);
	if (s > 1e-9) range = fmin(range, front / s);
	if (s < -1e-9) range = fmin(range, back / -s);
	return range;
}

static void TakeSample(CNavDriveIO *theIO, int32_t theIndex)
{
	double dist = 0.0;
	int32_t width = 0;
	if (theIO->status & STATUS_LASER_ON)
	{
		double range = RoomRange(2.0 * M_PI * theIndex / SCAN_SIZE) + 0.3 * Noise(theIO);
		dist = range * theIO->params[CAL_DIST_GAIN] / 1000.0 + theIO->params[CAL_OFFSET];
		width = (int32_t)(9000.0 / range * theIO->params[CAL_WIDTH_GAIN] / 1000.0);
	}
	theIO->scanDist[theIndex] = dist;
	theIO->scanWidth[theIndex] = width;
	theIO->lastIndex = theIndex;
	theIO->recent[theIO->recentCount++ % AVG_SIZE] = dist;
	if (theIO->file) fprintf(theIO->file, "%d %.2f %d\n", theIndex, dist, width);
}

static void SetParam(CNavDriveIO *theIO, int theParam, int32_t theValue)
{
	theIO->params[theParam] = (uint16_t)(theValue < 0 ? 0 : theValue > 65535 ? 65535 : theValue);
}

CNavDriveIO *NavDrive_Open(void)
{
	CNavDriveIO *io = calloc(1, sizeof(CNavDriveIO));
	memcpy(io->params, kDefaultParams, sizeof(io->params));
	memcpy(io->stored, kDefaultParams, sizeof(io->stored));
	io->status = STATUS_LASER_ON;
	io->rotPeriod = 1000;
	io->seed = 12345u;
	return io;
}

void NavDrive_StopFileWrite(CNavDriveIO *theIO)
{
	if (theIO->file) fclose(theIO->file);
	theIO->file = NULL;
}

void NavDrive_Close(CNavDriveIO *theIO)
{
	NavDrive_StopFileWrite(theIO);
	free(theIO);
}

/* turns the head by the time since the last service and takes the samples passed over */
void NavDrive_ProcessIsocEvents(CNavDriveIO *theIO)
{
	double now = NowMs();
	if (theIO->status & STATUS_PARAM_VALID)
	{
		double next = theIO->position + (now - theIO->lastService) * SCAN_SIZE / theIO->rotPeriod;
		int32_t step;
		theIO->cycleTime = (int32_t)(now - theIO->lastService + 0.5);
		for (step = (int32_t)theIO->position + 1; step <= (int32_t)next; step++)
			TakeSample(theIO, step % SCAN_SIZE);
		theIO->position = fmod(next, SCAN_SIZE);
	}
	theIO->lastService = now;
	theIO->status |= STATUS_PARAM_VALID;
}

double NavDrive_GetDist(CNavDriveIO *theIO) { return theIO->scanDist[theIO->lastIndex]; }
int32_t NavDrive_GetWidth(CNavDriveIO *theIO) { return theIO->scanWidth[theIO->lastIndex]; }
int32_t NavDrive_GetCycleTime(CNavDriveIO *theIO) { return theIO->cycleTime; }
int32_t NavDrive_GetRotPeriod(CNavDriveIO *theIO) { return theIO->rotPeriod; }

double NavDrive_GetDistAvg(CNavDriveIO *theIO)
{
	int32_t count = theIO->recentCount < AVG_SIZE ? theIO->recentCount : AVG_SIZE, i;
	double sum = 0.0;
	for (i = 0; i < count; i++) sum += theIO->recent[i];
	return count ? sum / count : 0.0;
}

double NavDrive_GetDistStDev(CNavDriveIO *theIO)
{
	int32_t count = theIO->recentCount < AVG_SIZE ? theIO->recentCount : AVG_SIZE, i;
	double avg = NavDrive_GetDistAvg(theIO), sum = 0.0;
	for (i = 0; i < count; i++) sum += (theIO->recent[i] - avg) * (theIO->recent[i] - avg);
	return count ? sqrt(sum / count) : 0.0;
}

double NavDrive_GetTemp(CNavDriveIO *theIO) { return 38.0 + 0.2 * Noise(theIO); }
double NavDrive_GetTempIMU(CNavDriveIO *theIO) { return 31.0 + 0.2 * Noise(theIO); }
double NavDrive_GetSupplyVoltage(CNavDriveIO *theIO) { return 12.0 + 0.05 * Noise(theIO); }
int32_t NavDrive_GetLaserPower(CNavDriveIO *theIO)
{
	return (theIO->status & STATUS_LASER_ON) ? (int32_t)(50.0 + 2.0 * Noise(theIO)) : 0;
}

/* the head stands level and still: gravity on Z, the earth's field on the magnetometer */
int32_t NavDrive_GetAccelerometerX(CNavDriveIO *theIO) { return (int32_t)(5.0 * Noise(theIO)); }
int32_t NavDrive_GetAccelerometerY(CNavDriveIO *theIO) { return (int32_t)(5.0 * Noise(theIO)); }
int32_t NavDrive_GetAccelerometerZ(CNavDriveIO *theIO) { return (int32_t)(1000.0 + 5.0 * Noise(theIO)); }
int32_t NavDrive_GetGyroscopeX(CNavDriveIO *theIO) { return (int32_t)(3.0 * Noise(theIO)); }
int32_t NavDrive_GetGyroscopeY(CNavDriveIO *theIO) { return (int32_t)(3.0 * Noise(theIO)); }
int32_t NavDrive_GetGyroscopeZ(CNavDriveIO *theIO) { return (int32_t)(3.0 * Noise(theIO)); }
int32_t NavDrive_GetMagnetometerX(CNavDriveIO *theIO) { return (int32_t)(220.0 + 4.0 * Noise(theIO)); }
int32_t NavDrive_GetMagnetometerY(CNavDriveIO *theIO) { return (int32_t)(-40.0 + 4.0 * Noise(theIO)); }
int32_t NavDrive_GetMagnetometerZ(CNavDriveIO *theIO) { return (int32_t)(410.0 + 4.0 * Noise(theIO)); }

int NavDrive_IsParamDataValid(CNavDriveIO *theIO) { return (theIO->status & STATUS_PARAM_VALID) != 0; }
int NavDrive_IsLaserOn(CNavDriveIO *theIO) { return (theIO->status & STATUS_LASER_ON) != 0; }
void NavDrive_LaserOn(CNavDriveIO *theIO) { theIO->status |= STATUS_LASER_ON; }
void NavDrive_LaserOff(CNavDriveIO *theIO) { theIO->status &= ~STATUS_LASER_ON; }

int32_t NavDrive_GetScanSize(CNavDriveIO *theIO) { return SCAN_SIZE; }
double NavDrive_GetScanDist(CNavDriveIO *theIO, int32_t theIndex) { return theIO->scanDist[theIndex]; }
int32_t NavDrive_GetScanWidth(CNavDriveIO *theIO, int32_t theIndex) { return theIO->scanWidth[theIndex]; }

void NavDrive_SaveParams(CNavDriveIO *theIO) { memcpy(theIO->stored, theIO->params, sizeof(theIO->stored)); }
void NavDrive_RestoreParams(CNavDriveIO *theIO) { memcpy(theIO->params, theIO->stored, sizeof(theIO->params)); }

void NavDrive_UpdateFarGain(CNavDriveIO *theIO, int32_t theValue) { SetParam(theIO, FAR_GAIN, theValue); }
void NavDrive_UpdateCloseGain(CNavDriveIO *theIO, int32_t theValue) { SetParam(theIO, CLOSE_GAIN, theValue); }
void NavDrive_UpdateThreshold(CNavDriveIO *theIO, int32_t theValue) { SetParam(theIO, THRESHOLD, theValue); }
void NavDrive_UpdateAPDVoltage(CNavDriveIO *theIO, int32_t theValue) { SetParam(theIO, APD_VOLTAGE, theValue); }
void NavDrive_UpdateCalDistGain(CNavDriveIO *theIO, int32_t theValue) { SetParam(theIO, CAL_DIST_GAIN, theValue); }
void NavDrive_UpdateCalWidthGain(CNavDriveIO *theIO, int32_t theValue) { SetParam(theIO, CAL_WIDTH_GAIN, theValue); }
void NavDrive_UpdateCalOffset(CNavDriveIO *theIO, int32_t theValue) { SetParam(theIO, CAL_OFFSET, theValue); }

/* a period below 1 ms is refused */
void NavDrive_UpdateScanRate(CNavDriveIO *theIO, int32_t theValue)
{
	if (theValue >= 1) theIO->rotPeriod = theValue;
}

void NavDrive_StartFileWrite(CNavDriveIO *theIO, const char *theFileName)
{
	NavDrive_StopFileWrite(theIO);
	theIO->file = fopen(theFileName, "w");
}

int NavDrive_IsWritingFile(CNavDriveIO *theIO) { return theIO->file != NULL; }
