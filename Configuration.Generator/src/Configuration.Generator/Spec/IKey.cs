/*
 * Exposes the read-only details of a key: its name, description, key text, spec id and whether it
 * is valid.
 */
namespace Configuration.Generator.Spec
{
    public interface IKey
    {
        string Description { get; }

        bool IsValid { get; }

        string KeyString { get; }

        string Name { get; }

        int SpecId { get; }
    }
}
