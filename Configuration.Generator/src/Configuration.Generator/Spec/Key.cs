namespace Configuration.Generator.Spec
{
    public class Key : IKey
    {
        public string Description { get; set; }

        public bool IsValid { get; set; }

        public string KeyString { get; set; }

        public string Name { get; set; }

        public int SpecId { get; set; }
    }
}
