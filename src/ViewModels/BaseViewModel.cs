/*
 * Base for the view models: generated observable properties for busy, state-change, state and
 * error, plus an abstract Refresh that every subclass must supply.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Melnolix.ViewModels;

public abstract partial class BaseViewModel : ObservableObject
{
    [ObservableProperty]
    bool isBusy;

    [ObservableProperty]
    bool canStateChange;

    [ObservableProperty]
    string currentState = "Empty";

    [ObservableProperty]
    string errorMessage;

    public abstract Task Refresh();

    public event EventHandler<string> OnErrorOccurred;
    public event EventHandler OnSuccess;

    public BaseViewModel()
    {
    }
}
