namespace GarleVik.Utils
{
    public static class TimeUtils
    {
        public static int MinToMs(int minutes)
        {
            return minutes * 60 * 1000;
        }
    }
}
