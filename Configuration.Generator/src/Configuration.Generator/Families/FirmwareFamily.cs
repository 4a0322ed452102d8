namespace Configuration.Generator.Families
{
    public class FirmwareFamily
    {
    }
}
