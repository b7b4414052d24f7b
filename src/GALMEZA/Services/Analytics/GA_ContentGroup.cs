namespace GALMEZA.Services.Analytics
{
    /// <summary>
    /// The content group that an analytics event is sent under; its number and name both go out.
    /// </summary>
    public enum GA_ContentGroup
    {
        None = 0,
        Player = 1,
        Statistics = 2
    }
}
