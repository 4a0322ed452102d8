namespace Configuration.Generator.Utilities
{
    public static class PropertyIdCalulator
    {
        public static int CalculatePropertyId(int offset, int shift, int id)
        {
            return id + shift + offset;
        }
    }
}
