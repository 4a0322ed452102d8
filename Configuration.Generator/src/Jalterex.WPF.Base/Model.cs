namespace Jalterex.WPF.Base
{
    public abstract class Model : BindableBase
    {
    }
}
