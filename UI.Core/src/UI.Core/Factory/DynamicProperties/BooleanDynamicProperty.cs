/*
 * A dynamic property holding a bool, with no validation rules added.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class BooleanDynamicProperty : DynamicPropertyBase<bool>
    {
    }
}
