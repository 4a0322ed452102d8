/*
 * An abstract DynamicPropertyBase<T> that adds no members of its own.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public abstract class GenericDynamicPropertyBase<T> : DynamicPropertyBase<T> { }
}
