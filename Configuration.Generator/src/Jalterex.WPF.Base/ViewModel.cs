namespace Jalterex.WPF.Base
{
    public abstract class ViewModel : BindableBase
    {
    }
}
