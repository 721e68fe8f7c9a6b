/*
 * Lets a behaviour object be set on a WPF element in XAML through an attached property. When the
 * property gets a new value, that behaviour attaches itself to the element. The generic subclass
 * keeps the element typed, hooks its Unloaded event to Cleanup and then calls Setup.
 */
using System.Windows;

namespace ObneVia.UI.Base.Behaviors;

/// <summary>
/// Attaches a behaviour from XAML: &lt;behaviors:FrameworkElementBehaviorBase.Behavior&gt; on the element.
/// </summary>
public abstract class FrameworkElementBehaviorBase
{
    public static readonly DependencyProperty BehaviorProperty = DependencyProperty.RegisterAttached("Behavior", typeof(FrameworkElementBehaviorBase), typeof(FrameworkElementBehaviorBase), new PropertyMetadata(null, OnBehaviorChanged));

    public static FrameworkElementBehaviorBase GetBehavior(DependencyObject element)
    {
        return (FrameworkElementBehaviorBase)element.GetValue(BehaviorProperty);
    }

    public static void SetBehavior(DependencyObject element, FrameworkElementBehaviorBase value)
    {
        element.SetValue(BehaviorProperty, value);
    }

    /// <summary>
    /// Only the new value is attached; a previous behaviour receives no call here, and setting null
    /// does nothing. An element that is not a FrameworkElement fails the cast.
    /// </summary>
    private static void OnBehaviorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((FrameworkElementBehaviorBase)e.NewValue)?.Attach((FrameworkElement)d);
    }

    protected abstract void Attach(FrameworkElement element);
}

/// <summary>
/// Setup runs when the behaviour is attached to its element, Cleanup when that element unloads.
/// </summary>
public abstract class FrameworkElementBehaviorBase<T> : FrameworkElementBehaviorBase where T : FrameworkElement
{
    protected T AssociatedObject { get; private set; }

    protected override void Attach(FrameworkElement element)
    {
        // The cast throws InvalidCastException when the behaviour is set on an element that is not
        // a T.
        AssociatedObject = (T)element;
        // The Unloaded handler is added before Setup runs, so Cleanup is wired even if Setup
        // throws.
        AssociatedObject.Unloaded += (sender, args) => Cleanup();
        Setup();
    }

    protected abstract void Setup();

    protected abstract void Cleanup();
}
