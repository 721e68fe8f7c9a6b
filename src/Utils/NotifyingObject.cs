/*
 * Provides a base for objects that announce property changes through INotifyPropertyChanged. Both
 * RaisePropertyChanged overloads end in one private helper that builds the
 * PropertyChangedEventArgs and calls the subscribers. One overload takes the name from the calling
 * member. The other takes a lambda such as () => Title and has the nested PropertySupport class
 * read the property name out of the expression tree. Every ExtractPropertyName overload applies
 * the same checks: the lambda body must be a plain access to an instance property, and any other
 * shape throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ObneVia.Utils
{
    /// <summary>
    /// Kapselt das INotifyPropertyChanged-Interface
    /// </summary>
    public abstract class NotifyingObject : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Triggert ein PropertyChanged Event
        /// </summary>
        protected internal void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With CallerMemberName, the compiler passes the calling member's name. A call with no
            // argument from the setter of a property called Name therefore raises the event for
            // "Name".
            RaisePropertyChangedByPropertyName(propertyName);
        }

        /// <summary>
        /// Triggert ein PropertyChanged Event
        /// </summary>
        private void RaisePropertyChangedByPropertyName(string propertyName)
        {
            // Copying the delegate to a local reads the invocation list once, so a handler removed
            // on another thread between the check and the call cannot leave the code invoking
            // null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                // The sender is always this instance, and the args carry only the name; no old or
                // new value is passed.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Triggert ein PropertyChanged Event
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            // Resolves to the parameterless Expression<Func<T>> overload of ExtractPropertyName,
            // so a call like RaisePropertyChanged(() => Title) raises the event for "Title". A
            // lambda that is not a simple instance property access throws before any event is
            // raised.
            string propertyName = PropertySupport.ExtractPropertyName(propertyExpression);
            RaisePropertyChangedByPropertyName(propertyName);
        }

        /// <summary>
        /// The initializer puts an empty delegate in the invocation list, so raising the event
        /// works with no subscribers. Outside code can only add or remove its own handlers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        #endregion

        #region Helpers

        /// <summary>
        /// Each overload differs only in the delegate type of the lambda. The first takes a closure
        /// like () =&gt; Title, and the rest take a selector over an instance of T, such as x =&gt;
        /// x.Name. All apply identical validation and return only the outermost member's name.
        /// </summary>
        public static class PropertySupport
        {
            /// <summary>
            /// Brings back the name of the specified property in:
            /// RaisePropertyChanged(()=>VariableName);
            /// </summary>
            public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
            {
                // A null expression is rejected with ArgumentNullException, unlike the shape
                // checks below, which throw ArgumentException.
                if (propertyExpression == null)
                    throw new ArgumentNullException("propertyExpression");

                // Only a member access is accepted. A method call, constant or conversion as the
                // body fails here. For () => Title.Length the body is still a member access, and
                // the result is "Length", the outermost member.
                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression == null)
                    throw new ArgumentException("propertyExpression");

                // A member access to a field, such as () => _title, yields a FieldInfo rather than
                // a PropertyInfo and is rejected here.
                var property = memberExpression.Member as System.Reflection.PropertyInfo;
                if (property == null)
                    throw new ArgumentException("propertyExpression");

                // GetGetMethod(true) also finds non-public getters, so private and protected
                // properties pass. Static properties are refused, so only instance properties
                // produce a name.
                if (property.GetGetMethod(true).IsStatic)
                    throw new ArgumentException("propertyExpression");

                // Returns the declared member name exactly as written in code, with no prefix or
                // declaring-type qualification.
                return memberExpression.Member.Name;
            }

            /// <summary>
            /// Brings back the name of the specified property in:
            /// RaisePropertyChanged(()=>VariableName);
            /// </summary>
            public static string ExtractPropertyName<T>(Expression<Func<T, bool>> propertyExpression)
            {
                // Selector overload for bool properties, for example x => x.IsActive returning
                // "IsActive"; checks mirror the closure overload above.
                if (propertyExpression == null)
                    throw new ArgumentNullException("propertyExpression");

                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression == null)
                    throw new ArgumentException("propertyExpression");

                var property = memberExpression.Member as System.Reflection.PropertyInfo;
                if (property == null)
                    throw new ArgumentException("propertyExpression");

                if (property.GetGetMethod(true).IsStatic)
                    throw new ArgumentException("propertyExpression");

                return memberExpression.Member.Name;
            }

            /// <summary>
            /// Brings back the name of the specified property in:
            /// RaisePropertyChanged(()=>VariableName);
            /// </summary>
            public static string ExtractPropertyName<T>(Expression<Func<T, string>> propertyExpression)
            {
                // Selector overload for string properties, e.g. x => x.Name gives "Name".
                if (propertyExpression == null)
                    throw new ArgumentNullException("propertyExpression");

                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression == null)
                    throw new ArgumentException("propertyExpression");

                var property = memberExpression.Member as System.Reflection.PropertyInfo;
                if (property == null)
                    throw new ArgumentException("propertyExpression");

                if (property.GetGetMethod(true).IsStatic)
                    throw new ArgumentException("propertyExpression");

                return memberExpression.Member.Name;
            }

            /// <summary>
            /// Brings back the name of the specified property in:
            /// RaisePropertyChanged(()=>VariableName);
            /// </summary>
            public static string ExtractPropertyName<T>(Expression<Func<T, byte[]>> propertyExpression)
            {
                // Selector overload for byte array properties.
                if (propertyExpression == null)
                    throw new ArgumentNullException("propertyExpression");

                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression == null)
                    throw new ArgumentException("propertyExpression");

                var property = memberExpression.Member as System.Reflection.PropertyInfo;
                if (property == null)
                    throw new ArgumentException("propertyExpression");

                if (property.GetGetMethod(true).IsStatic)
                    throw new ArgumentException("propertyExpression");

                return memberExpression.Member.Name;
            }

            /// <summary>
            /// Brings back the name of the specified property in:
            /// RaisePropertyChanged(()=>VariableName);
            /// </summary>
            public static string ExtractPropertyName<T>(Expression<Func<T, int?>> propertyExpression)
            {
                // Selector overload for nullable int properties; int? is a distinct type from int,
                // so it needs its own overload.
                if (propertyExpression == null)
                    throw new ArgumentNullException("propertyExpression");

                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression == null)
                    throw new ArgumentException("propertyExpression");

                var property = memberExpression.Member as System.Reflection.PropertyInfo;
                if (property == null)
                    throw new ArgumentException("propertyExpression");

                if (property.GetGetMethod(true).IsStatic)
                    throw new ArgumentException("propertyExpression");

                return memberExpression.Member.Name;
            }

            /// <summary>
            /// Brings back the name of the specified property in:
            /// RaisePropertyChanged(()=>VariableName);
            /// </summary>
            public static string ExtractPropertyName<T>(Expression<Func<T, double>> propertyExpression)
            {
                // Selector overload for double properties.
                if (propertyExpression == null)
                    throw new ArgumentNullException("propertyExpression");

                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression == null)
                    throw new ArgumentException("propertyExpression");

                var property = memberExpression.Member as System.Reflection.PropertyInfo;
                if (property == null)
                    throw new ArgumentException("propertyExpression");

                if (property.GetGetMethod(true).IsStatic)
                    throw new ArgumentException("propertyExpression");

                return memberExpression.Member.Name;
            }

            /// <summary>
            /// Brings back the name of the specified property in:
            /// RaisePropertyChanged(()=>VariableName);
            /// </summary>
            public static string ExtractPropertyName<T>(Expression<Func<T, decimal?>> propertyExpression)
            {
                // Selector overload for nullable decimal properties.
                if (propertyExpression == null)
                    throw new ArgumentNullException("propertyExpression");

                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression == null)
                    throw new ArgumentException("propertyExpression");

                var property = memberExpression.Member as System.Reflection.PropertyInfo;
                if (property == null)
                    throw new ArgumentException("propertyExpression");

                if (property.GetGetMethod(true).IsStatic)
                    throw new ArgumentException("propertyExpression");

                return memberExpression.Member.Name;
            }

            /// <summary>
            /// Brings back the name of the specified property in:
            /// RaisePropertyChanged(()=>VariableName);
            /// </summary>
            public static string ExtractPropertyName<T>(Expression<Func<T, int>> propertyExpression)
            {
                // Selector overload for int properties; the typed parameter lets the body stay a
                // plain member access with no conversion node.
                if (propertyExpression == null)
                    throw new ArgumentNullException("propertyExpression");

                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression == null)
                    throw new ArgumentException("propertyExpression");

                var property = memberExpression.Member as System.Reflection.PropertyInfo;
                if (property == null)
                    throw new ArgumentException("propertyExpression");

                if (property.GetGetMethod(true).IsStatic)
                    throw new ArgumentException("propertyExpression");

                return memberExpression.Member.Name;
            }

            /// <summary>
            /// Brings back the name of the specified property in:
            /// RaisePropertyChanged(()=>VariableName);
            /// </summary>
            public static string ExtractPropertyName<T>(Expression<Func<T, decimal>> propertyExpression)
            {
                // Selector overload for decimal properties.
                if (propertyExpression == null)
                    throw new ArgumentNullException("propertyExpression");

                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression == null)
                    throw new ArgumentException("propertyExpression");

                var property = memberExpression.Member as System.Reflection.PropertyInfo;
                if (property == null)
                    throw new ArgumentException("propertyExpression");

                if (property.GetGetMethod(true).IsStatic)
                    throw new ArgumentException("propertyExpression");

                return memberExpression.Member.Name;
            }

            /// <summary>
            /// Brings back the name of the specified property in:
            /// RaisePropertyChanged(()=>VariableName);
            /// </summary>
            public static string ExtractPropertyName<T>(Expression<Func<T, object>> propertyExpression)
            {
                // For a value-type property such as an int, the lambda x => x.Count is compiled
                // with a conversion to object around the member access. The body is then not a
                // MemberExpression, and this overload throws; the typed overloads above accept
                // such properties. Reference-type properties pass here unchanged.
                if (propertyExpression == null)
                    throw new ArgumentNullException("propertyExpression");

                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression == null)
                    throw new ArgumentException("propertyExpression");

                var property = memberExpression.Member as System.Reflection.PropertyInfo;
                if (property == null)
                    throw new ArgumentException("propertyExpression");

                if (property.GetGetMethod(true).IsStatic)
                    throw new ArgumentException("propertyExpression");

                return memberExpression.Member.Name;
            }

            /// <summary>
            /// Brings back the name of the specified property in:
            /// RaisePropertyChanged(()=>VariableName);
            /// </summary>
            public static string ExtractPropertyName<T, TV>(Expression<Func<T, IEnumerable<TV>>> propertyExpression)
            {
                // Selector overload for sequence properties; TV is the element type, so x =>
                // x.Items for a List<Item> property binds with TV inferred as Item.
                if (propertyExpression == null)
                    throw new ArgumentNullException("propertyExpression");

                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression == null)
                    throw new ArgumentException("propertyExpression");

                var property = memberExpression.Member as System.Reflection.PropertyInfo;
                if (property == null)
                    throw new ArgumentException("propertyExpression");

                if (property.GetGetMethod(true).IsStatic)
                    throw new ArgumentException("propertyExpression");

                return memberExpression.Member.Name;
            }
        }

        #endregion Helpers
    }
}
