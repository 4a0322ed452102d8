namespace Configuration.Generator.Families
{
    public class HardwareVersionType
    {
    }
}
