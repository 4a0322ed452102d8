namespace Configuration.Generator.Families
{
    public class FamilySettings
    {
    }
}
