using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace BellaTro.Helpers
{
    /// <summary>
    /// Raises PropertyChanged for bindings, by the caller's name or by a property expression.
    /// </summary>
    public abstract class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises the change only when it differs from the field.
        /// </summary>
        protected bool SetProperty<T>(ref T Field, T Value, [CallerMemberName] string PropertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(Field, Value)) return false;

            Field = Value;
            RaisePropertyChanged(PropertyName);
            return true;
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> Property) =>
            RaisePropertyChanged(((MemberExpression)Property.Body).Member.Name);

        protected void RaisePropertyChanged([CallerMemberName] string PropertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
    }
}
