using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Jalterex.WPF.Base
{
    public class AsyncCommand : ICommand
    {
        private readonly Func<CancellationToken, Task> _execute;

        public AsyncCommand(Func<CancellationToken, Task> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public async void Execute(object parameter)
        {
            await _execute(CancellationToken.None);
        }
    }
}
