namespace UI.Core.Factory.DynamicProperties
{
    public abstract partial class DynamicPropertyBase<T>
    {
        /// <summary>
        /// Compares Id only, so properties with the same Id but different values are equal.
        /// </summary>
        public bool Equals(DynamicPropertyBase<T> other)
        {
            return other != null && Id == other.Id;
        }
    }
}
