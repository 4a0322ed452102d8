/*
 * A dynamic property holding an arbitrary object, with no rules added.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class ObjectDynamicProperty : DynamicPropertyBase<object>
    {
    }
}
