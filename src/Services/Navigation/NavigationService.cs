/*
 * Resolves a page from the dependency container by a string key and pushes it onto the Shell
 * navigation stack. When a parameter is given, it is handed to the page's view model before the
 * push. GoBackAsync pops the top page.
 */
using Melnolix.Pages;
using Melnolix.Services.Interfaces.Navigation;

namespace Melnolix.Services.Navigation;

public class NavigationService(IServiceProvider serviceProvider) : INavigationService
{
    private readonly IServiceProvider _serviceProvider = serviceProvider;

    public async Task NavigateToAsync(string pageKey)
    {
        var pageType = GetPageType(pageKey);
        // GetRequiredService throws if the page type is not registered in the container.
        var page = (Page)_serviceProvider.GetRequiredService(pageType);
        await Shell.Current.Navigation.PushAsync(page);
    }

    public async Task NavigateToAsync(string pageKey, object parameter)
    {
        var pageType =  GetPageType(pageKey);
        var page = (Page)_serviceProvider.GetRequiredService(pageType);

        // The parameter reaches the view model before the push, so the page already has its data
        // when it appears. A binding context without IInitialize means the parameter is dropped.
        if (page.BindingContext is IInitialize initializable)
        {
            initializable.Initialize(parameter);
        }
      await Shell.Current.Navigation.PushAsync(page);
    }

    public async Task GoBackAsync()
    {
       await Shell.Current.Navigation.PopAsync();
    }

    private Type GetPageType(string pageKey)
    {
        // Only the three keys listed map to page types. Any other key, such as "Settings", throws
        // ArgumentException before any page is created.
        return pageKey switch
        {
            "MainPage" => typeof(MainPage),
            "MetasCasalPage" => typeof(MetasCasalPage),
            "LoginPage" => typeof(LoginPage),
            _ => throw new ArgumentException($"No such page: {pageKey}", nameof(pageKey)),
        };
    }
}
