/*
 * Base for view models: it adds busy state with change notification and the standard dispose
 * pattern. Subclasses put their cleanup in DoDispose.
 */
using ObneVia.Utils;
using System;

namespace ObneVia.UI;

public class ViewModelBase : NotifyingObject, IDisposable
{
    private bool _isBusy;
    private string _busyMessage;

    public bool IsBusy
    {
        get
        {
            return this._isBusy;
        }
        set
        {
            // Equal values return early, so bindings get a notification only on a real change.
            if (this._isBusy == value)
                return;
            this._isBusy = value;
            RaisePropertyChanged("IsBusy");
        }
    }

    public string BusyMessage
    {
        get
        {
            return this._busyMessage;
        }
        set
        {
            if (this._busyMessage == value)
                return;
            this._busyMessage = value;
            RaisePropertyChanged("BusyMessage");
        }
    }

    protected bool IsDisposed { get; private set; }

    ~ViewModelBase()
    {
        this.Dispose(false);
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // The first call wins; later calls, including the finalizer after a manual Dispose, do
        // nothing.
        if (this.IsDisposed)
            return;
        this.IsDisposed = true;
        // When called from the finalizer, DoDispose is skipped, because other managed objects may
        // already be finalized.
        if (!disposing)
            return;
        this.DoDispose();
    }

    protected virtual void DoDispose()
    {
    }
}
