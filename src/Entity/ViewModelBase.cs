using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace SyncScreenV3.Entity
{
    /// <summary>
    /// Keeps each property's value under the property's name and raises PropertyChanged when a set
    /// changes it. It has no public property of its own, so JSON writes only the derived class's.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// default(T) while the property has not been set.
        /// </summary>
        protected T GetValue<T>(Expression<Func<T>> property)
        {
            lock (values)
            {
                return values.TryGetValue(GetName(property), out var value) ? (T)value : default(T);
            }
        }

        protected void SetValue<T>(Expression<Func<T>> property, T value)
        {
            var name = GetName(property);
            lock (values)
            {
                if (values.TryGetValue(name, out var old) && Equals(old, value))
                    return;
                values[name] = value;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private static string GetName<T>(Expression<Func<T>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
