/*
 * Base view model that implements Xamarin.Forms INavigation by forwarding each call to the
 * navigation object of the application's current main page. It also gives every subclass an
 * IMicroService through the protected field set in the constructor. When there is no current
 * application or main page, the pop methods resolve to null, the push and pop-to-root methods
 * complete without doing anything, and the stack properties return null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using MvvmHelpers;

using Xamarin.Forms;

using Talnodex.Epsilon.Services;

namespace Talnodex.Epsilon.ViewModels
{
    public abstract class BaseNavigationViewModel : BaseViewModel, INavigation
    {
        /// <summary>
        /// Looked up again on every access rather than stored, so the calls follow whatever page is
        /// the main page at that moment.
        /// </summary>
        private INavigation _navigation => Application.Current?.MainPage?.Navigation;
        protected readonly IMicroService _microService;
        public bool IsInitialized { get; set; }
        public bool IsAddNewInitialized { get; set; }
        public bool IsLibraryInitialized { get; set; }

        protected BaseNavigationViewModel()
        {
            // Each view model builds its own MicroService, and with it its own HttpClient.
            _microService = new MicroService();
        }

        public void InsertPageBefore(Page page, Page before)
        {
            _navigation.InsertPageBefore(page, before);
        }

        public async Task<Page> PopAsync()
        {
            // With no navigation available, the null-conditional yields null and ?? substitutes a
            // completed task holding null, so the await returns null instead of throwing.
            return await (_navigation?.PopAsync() ?? Task.FromResult(default(Page)));
        }

        public async Task<Page> PopAsync(bool animated)
        {
            return await (_navigation?.PopAsync(animated) ?? Task.FromResult(default(Page)));
        }

        public async Task<Page> PopModalAsync()
        {
            return await (_navigation?.PopModalAsync() ?? Task.FromResult(default(Page)));
        }

        public async Task<Page> PopModalAsync(bool animated)
        {
            return await (_navigation?.PopModalAsync(animated) ?? Task.FromResult(default(Page)));
        }

        public async Task PopToRootAsync()
        {
            // Task.FromResult(0) serves only as an already-completed task to await when there is
            // nothing to navigate.
            await (_navigation?.PopToRootAsync() ?? Task.FromResult(0));
        }

        public async Task PopToRootAsync(bool animated)
        {
            await (_navigation?.PopToRootAsync(animated) ?? Task.FromResult(0));
        }

        public async Task PushAsync(Page page)
        {
            await (_navigation?.PushAsync(page) ?? Task.FromResult(0));
        }

        public async Task PushAsync(Page page, bool animated)
        {
            await (_navigation?.PushAsync(page, animated) ?? Task.FromResult(0));
        }

        public async Task PushModalAsync(Page page)
        {
            await (_navigation?.PushModalAsync(page) ?? Task.FromResult(0));
        }

        public async Task PushModalAsync(Page page, bool animated)
        {
            await (_navigation?.PushModalAsync(page, animated) ?? Task.FromResult(0));
        }

        public void RemovePage(Page page)
        {
            _navigation?.RemovePage(page);
        }

        /// <summary>
        /// Null, not an empty list, when there is no main page.
        /// </summary>
        public IReadOnlyList<Page> ModalStack => _navigation?.ModalStack;

        public IReadOnlyList<Page> NavigationStack => _navigation?.NavigationStack;
    }
}
