namespace GALMEZA.Interfaces.Survival
{
    /// <summary>
    /// Something that eats food items.
    /// </summary>
    public interface IEat
    {
    }
}
