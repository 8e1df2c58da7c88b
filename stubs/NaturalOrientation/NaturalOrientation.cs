// Stands in for the NaturalOrientation device plugin (not rebuilt), which tells the device's
// natural (default) orientation. There is no device here: it reports the natural orientation 1,
// with which BallController leaves its touch areas as they are (it widens them only for 0).
public static class NaturalOrientation
{
    public static int GetDeviceDefaultOrientation()
    {
        return 1;
    }
}
