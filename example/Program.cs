// The library's example: loads a page that uses the controls from XAML, renders it through the
// platform stand-in in stubs/, then taps, scrolls and refreshes it as a user would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WELLATO.XForms.Controls;
using WELLATO.XForms.Controls.Models;
using WELLATO.XForms.Controls.Stubs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELLATO.XForms.Controls.Example
{
    /// <summary>
    /// A parent row in the hierarchical list. ToString returns Name, which is what PrintRows prints
    /// for each row.
    /// </summary>
    public class Folder : ParentListItem
    {
        public string Name { get; set; }
        public override string ToString() => Name;
    }

    /// <summary>
    /// A child row under a Folder. ToString returns Name for the same reason as in Folder.
    /// </summary>
    public class Document : ChildListItem
    {
        public string Name { get; set; }
        public override string ToString() => Name;
    }

    /// <summary>
    /// This is the page's binding context, and the XAML binds the list's HierarchicalItemsSource to
    /// Folders.
    /// </summary>
    public class FoldersViewModel
    {
        /// <summary>
        /// Photos has two documents and Music has none. The flat row list therefore starts as
        /// Photos, beach.jpg, city.jpg, Music: each parent followed by its children, the order the
        /// ListView tests expect.
        /// </summary>
        public List<Folder> Folders { get; } = new List<Folder>
        {
            new Folder { Name = "Photos", Children = new[] { new Document { Name = "beach.jpg" }, new Document { Name = "city.jpg" } } },
            new Folder { Name = "Music" },
        };
    }

    public static class Program
    {
        /// <summary>
        /// The heights here match the CoordinatorLayout test, except that there is no Header. The
        /// x:Name values are what Main looks up with FindByName.
        /// </summary>
        const string PageXaml = @"
<ContentPage xmlns=""http://xamarin.com/schemas/2014/forms""
             xmlns:x=""http://schemas.microsoft.com/winfx/2009/xaml""
             xmlns:controls=""clr-namespace:WELLATO.XForms.Controls;assembly=WELLATO.XForms.Controls"">
    <controls:CoordinatorLayout x:Name=""Coordinator"">
        <controls:CoordinatorLayout.RefreshingView>
            <ActivityIndicator IsRunning=""True"" HeightRequest=""60"" />
        </controls:CoordinatorLayout.RefreshingView>
        <controls:CoordinatorLayout.ExpandedHeader>
            <Label Text=""My files"" HeightRequest=""200"" />
        </controls:CoordinatorLayout.ExpandedHeader>
        <controls:CoordinatorLayout.CollapsedHeaderTemplate>
            <DataTemplate>
                <Label Text=""My files"" HeightRequest=""50"" />
            </DataTemplate>
        </controls:CoordinatorLayout.CollapsedHeaderTemplate>
        <controls:CoordinatorLayout.StickyHeaderTemplate>
            <DataTemplate>
                <SearchBar HeightRequest=""40"" />
            </DataTemplate>
        </controls:CoordinatorLayout.StickyHeaderTemplate>
        <controls:ListView x:Name=""Files"" HierarchicalItemsSource=""{Binding Folders}"">
            <controls:ListView.ParentItemTemplate>
                <DataTemplate>
                    <TextCell Text=""{Binding Name}"" Detail=""folder"" />
                </DataTemplate>
            </controls:ListView.ParentItemTemplate>
            <controls:ListView.ChildItemTemplate>
                <DataTemplate>
                    <TextCell Text=""{Binding Name}"" />
                </DataTemplate>
            </controls:ListView.ChildItemTemplate>
        </controls:ListView>
    </controls:CoordinatorLayout>
</ContentPage>";

        public static void Main()
        {
            // Init must run before anything else. It installs Device.PlatformServices and
            // Device.Info, which the controls' Device calls and animations need.
            PlatformStandIn.Init();

            var page = new ContentPage().LoadFromXaml(PageXaml);
            // The context is set after loading, so the Folders binding resolves against
            // FoldersViewModel.
            page.BindingContext = new FoldersViewModel();
            // The 400 by 800 size matches the screen size that PlatformStandIn reports.
            PlatformStandIn.Render(page, 400, 800);

            var list = page.FindByName<ListView>("Files");
            var coordinator = page.FindByName<CoordinatorLayout>("Coordinator");
            var refreshingView = coordinator.RefreshingView;

            PrintRows("Rows", list);
            // Row 0 is Photos. The first tap collapses it and removes its two documents from the
            // rows; the second tap puts them back in the same place.
            list.NotifyRowTapped(0, null);
            PrintRows("After a tap on Photos", list);
            list.NotifyRowTapped(0, null);
            PrintRows("After another tap on Photos", list);

            // The pinned headers appear only when the scroll offset is past a limit. The limit is
            // the header stack's height less the collapsed and sticky heights. The refreshing view
            // starts at height 0, so the stack is 0 + 200 + 50 + 40 = 290, and 290 - 50 - 40 =
            // 200. Scrolling to 250 therefore shows the pinned headers, and scrolling back to 100
            // hides them.
            PrintPinnedHeaders("At the top", coordinator);
            list.SendScrolled(new ScrolledEventArgs(0, 250));
            PrintPinnedHeaders("Scrolled to 250", coordinator);
            list.SendScrolled(new ScrolledEventArgs(0, 100));
            PrintPinnedHeaders("Scrolled back to 100", coordinator);

            // Setting IsRefreshing makes the coordinator animate the refreshing view toward 60 on
            // the timer-driven ticker. The loop samples the height eight times, 50 ms apart, so it
            // prints the growth over roughly 400 ms.
            list.IsRefreshing = true;
            for (var i = 0; i < 8; i++)
            {
                Console.WriteLine($"Refreshing view height: {refreshingView.HeightRequest:0}");
                Thread.Sleep(50);
            }
        }

        static void PrintRows(string title, ListView list)
        {
            // ItemsSource holds the flattened rows, so collapsed children are missing from the
            // printed list.
            Console.WriteLine($"{title}: {string.Join(", ", list.ItemsSource.Cast<object>())}");
        }

        static void PrintPinnedHeaders(string title, CoordinatorLayout coordinator)
        {
            // The layout's grid holds the list, then the pinned collapsed and sticky headers.
            var pinned = ((Grid)coordinator.Content).Children.Skip(1);
            // The line prints "shown" only when every pinned header is visible. The coordinator
            // test expects both headers to change together.
            Console.WriteLine($"{title}: pinned headers {(pinned.All(v => v.IsVisible) ? "shown" : "hidden")}");
        }
    }
}
