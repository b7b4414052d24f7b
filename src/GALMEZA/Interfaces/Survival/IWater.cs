namespace GALMEZA.Interfaces.Survival
{
    /// <summary>
    /// Something that has a thirst level to be set.
    /// </summary>
    public interface IWater
    {
        void LoadWaterValue(int waterLevel);
    }
}
