/*
 * Stand-in for Windows' XInput (xinput1_4.dll), which these machines lack. One controller is
 * connected, in slot 0; it keeps the last vibration it was given.
 */
#define ERROR_SUCCESS 0u
#define ERROR_DEVICE_NOT_CONNECTED 1167u
#define CONNECTED_USER_INDEX 0u

typedef struct
{
    unsigned short wLeftMotorSpeed;
    unsigned short wRightMotorSpeed;
} XINPUT_VIBRATION;

static XINPUT_VIBRATION lastVibration;

unsigned int XInputSetState(unsigned int userIndex, XINPUT_VIBRATION *vibration)
{
    if (userIndex != CONNECTED_USER_INDEX)
        return ERROR_DEVICE_NOT_CONNECTED;
    lastVibration = *vibration;
    return ERROR_SUCCESS;
}

/* Not part of XInput: hands the last vibration of slot 0 to the tests. */
void StandInGetLastVibration(XINPUT_VIBRATION *vibration)
{
    *vibration = lastVibration;
}
