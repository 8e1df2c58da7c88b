// Stands in for the NaturalOrientation device plugin, which tells the device's natural (default)
// orientation. There is no device here: the host or a test sets the value it reports.
public static class NaturalOrientation
{
    // The value GetDeviceDefaultOrientation reports. BallController widens its touch areas only
    // when it is 0; the default, 1, leaves them as they are.
    public static int deviceDefaultOrientation = 1;

    public static int GetDeviceDefaultOrientation()
    {
        return deviceDefaultOrientation;
    }
}
