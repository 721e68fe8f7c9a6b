/*
 * Watches one property of another DependencyObject without that object raising its own events. The
 * constructor binds the notifier's Value one way to the given path on the source. From then on,
 * WPF pushes each new source value into Value. OnPropertyChanged turns each change into a
 * ValueChanged event, and the event's sender is the watched object. Dispose removes the binding,
 * which stops further events.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ObneVia.UI.Base;

internal sealed class PropertyChangeNotifier : DependencyObject, IDisposable
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(PropertyChangeNotifier), new FrameworkPropertyMetadata(null, OnPropertyChanged));

    /// <summary>
    /// The source is read back only through PropertySource, which yields null once the object has
    /// been collected.
    /// </summary>
    private readonly WeakReference _propertySource;

    public PropertyChangeNotifier(DependencyObject propertySource, string path) : this(propertySource, new PropertyPath(path))
    {
    }

    public PropertyChangeNotifier(DependencyObject propertySource, DependencyProperty property) : this(propertySource, new PropertyPath(property))
    {
    }

    public PropertyChangeNotifier(DependencyObject propertySource, PropertyPath property)
    {
        if (propertySource == null)
            throw new ArgumentNullException("propertySource");
        if (property == null)
            throw new ArgumentNullException("property");
        _propertySource = new WeakReference(propertySource);
        var binding = new Binding
        {
            Path = property,
            Mode = BindingMode.OneWay,
            Source = propertySource
        };
        // Value has no meaning of its own: it only mirrors the source property, and that is what
        // fires the change callback.
        BindingOperations.SetBinding(this, ValueProperty, binding);
    }

    public DependencyObject PropertySource
    {
        get
        {
            try
            {
                return _propertySource.IsAlive
                    ? _propertySource.Target as DependencyObject
                    : null;
            }
            catch
            {
                return null;
            }
        }
    }

    [System.ComponentModel.Description("Returns/sets the value of the property")]
    [System.ComponentModel.Category("Behavior")]
    [System.ComponentModel.Bindable(true)]
    public object Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var notifier = (PropertyChangeNotifier)d;
        // The dependency property system calls this only when Value's effective value actually
        // changes, so setting an equal value raises nothing.
        if (notifier.ValueChanged != null)
            notifier.ValueChanged(notifier.PropertySource, EventArgs.Empty);
    }

    public event EventHandler ValueChanged;

    public void Dispose()
    {
        // After this, source changes no longer reach Value, so ValueChanged stays silent.
        BindingOperations.ClearBinding(this, ValueProperty);
    }
}
