namespace PG.Portable.Pool
{
    /// <summary>
    /// The PG name of <see cref="GALMEZA.Portable.Pool.SmartPool"/>; both reach one instance.
    /// </summary>
    public class SmartPool : GALMEZA.Portable.Pool.SmartPool
    {
    }
}
