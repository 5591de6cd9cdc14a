/*
 * Sets a property's backing field and raises a change notification only when the new value
 * actually differs from the old one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TelmeLor.ERP
{
    public static class NotifyPropertyChangedExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MutateVerbose<TField>(this INotifyPropertyChanged instance, ref TField field, TField newValue, Action<PropertyChangedEventArgs> raise, [CallerMemberName] string propertyName = null)
        {
            // This uses the type's default equality, so setting 5 over 5 changes nothing and
            // raises no event.
            if (EqualityComparer<TField>.Default.Equals(field, newValue))
            {
                return;
            }
            field = newValue;
            // The field is updated even when raise is null.
            raise?.Invoke(new PropertyChangedEventArgs(propertyName));
        }
    }
}
