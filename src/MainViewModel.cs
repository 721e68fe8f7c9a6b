using ObneVia.UI;

namespace ObneVia
{
    public class MainViewModel : ViewModelBase
    {
    }
}
