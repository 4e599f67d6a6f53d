/*
 * Adapts sync and async delegates, with or without a parameter, to ICommand by funnelling every
 * constructor into one Func<object, Task> and an optional Func<object, bool>. Execute locks around
 * the awaited run and unlocks in finally, so a throwing delegate still releases the lock. The
 * generic subclass only casts the object parameter to T.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WELLATO.XForms.Controls.Mvvm
{
    /// <summary>
    /// Runs a sync or async delegate with the command's parameter. Unless doNotLock is set, the
    /// command is locked while a run is under way: CanExecute answers false and Execute does
    /// nothing until that run ends.
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// Sync delegates are wrapped to return an already completed task.
        /// </summary>
        private readonly Func<object, Task> _execute;
        /// <summary>
        /// Null means no extra condition, so CanExecute then depends on the lock alone.
        /// </summary>
        private readonly Func<object, bool> _canExecute;
        private readonly bool _doNotLock;
        /// <summary>
        /// Becomes true only during a run and only when locking is enabled.
        /// </summary>
        private bool _isLocked;

        public RelayCommand(Action execute, Func<bool> canExecute = null, bool doNotLock = false)
            : this(p => execute(), Convert(canExecute), doNotLock)
        {
        }

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null, bool doNotLock = false)
            : this(p => { execute(p); return Task.CompletedTask; }, canExecute, doNotLock)
        {
        }

        /// <summary>
        /// The returned task is awaited by Execute, so the lock holds until that task completes.
        /// </summary>
        public RelayCommand(Func<Task> execute, Func<bool> canExecute = null, bool doNotLock = false)
            : this(new Func<object, Task>(p => execute()), Convert(canExecute), doNotLock)
        {
        }

        public RelayCommand(Func<object, Task> execute, Func<object, bool> canExecute = null, bool doNotLock = false)
        {
            _execute = execute;
            _canExecute = canExecute;
            _doNotLock = doNotLock;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return !_isLocked && (_canExecute == null || _canExecute(parameter));
        }

        /// <summary>
        /// Being async void, this returns to the caller at the first await while the run continues;
        /// unlocking happens when the task completes.
        /// </summary>
        public async void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;

            SetLocked(true);
            try
            {
                await _execute(parameter);
            }
            finally
            {
                SetLocked(false);
            }
        }

        private void SetLocked(bool isLocked)
        {
            // With doNotLock the flag never changes and this class never raises CanExecuteChanged.
            if (_doNotLock)
                return;

            _isLocked = isLocked;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Null stays null so that the null shortcut in CanExecute still applies.
        /// </summary>
        private static Func<object, bool> Convert(Func<bool> canExecute)
        {
            if (canExecute == null)
                return null;

            return p => canExecute();
        }
    }

    public class RelayCommand<T> : RelayCommand
    {
        public RelayCommand(Action execute, Func<bool> canExecute = null, bool doNotLock = false)
            : base(execute, canExecute, doNotLock)
        {
        }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null, bool doNotLock = false)
            : base(Convert(execute), Convert(canExecute), doNotLock)
        {
        }

        public RelayCommand(Func<Task> execute, Func<bool> canExecute = null, bool doNotLock = false)
            : base(execute, canExecute, doNotLock)
        {
        }

        public RelayCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool doNotLock = false)
            : base(Convert(execute), Convert(canExecute), doNotLock)
        {
        }

        private static Action<object> Convert(Action<T> execute)
        {
            // A parameter of another type throws InvalidCastException, and null throws for a
            // non-nullable value type T.
            return p => execute((T)p);
        }

        /// <summary>
        /// A cast failure here happens inside Execute's try, after locking, so finally still
        /// unlocks.
        /// </summary>
        private static Func<object, Task> Convert(Func<T, Task> execute)
        {
            return p => execute((T)p);
        }

        private static Func<object, bool> Convert(Func<T, bool> canExecute)
        {
            if (canExecute == null)
                return null;

            // CanExecute performs the same cast, so a parameter of the wrong type fails there
            // before Execute runs.
            return p => canExecute((T)p);
        }
    }
}
