// Stand-in for MvvmLightLibs' GalaSoft.MvvmLight.ObservableObject and ViewModelBase: only what LiveProxies calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace GalaSoft.MvvmLight
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool Set<T>(Expression<Func<T>> propertyExpression, ref T field, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(field, newValue))
            {
                return false;
            }
            field = newValue;
            string name = ((MemberExpression)propertyExpression.Body).Member.Name;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            return true;
        }
    }

    /// <summary>
    /// Empty in this stub; MvvmLight's ViewModelBase adds members such as IsInDesignMode and
    /// Cleanup.
    /// </summary>
    public class ViewModelBase : ObservableObject
    {
    }
}
