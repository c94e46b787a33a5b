namespace GarleVik
{
    public enum BrowserEnum
    {
        Chrome,
        Edge,
        Firefox
    }
}
