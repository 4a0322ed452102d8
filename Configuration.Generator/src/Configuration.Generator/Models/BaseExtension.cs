namespace Configuration.Generator.Models
{
    public class BaseExtension
    {
    }
}
