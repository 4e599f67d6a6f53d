/*
 * Wraps a scrollable list in a three-row grid and builds the list's header from a stack of
 * optional views, so that headers can pin to the top once the list is scrolled past them. When the
 * control gets a parent, it checks the list, subscribes to its scroll events, binds its own
 * refresh flag to the list's IsRefreshing, and installs the header stack. It also places hidden
 * copies of the collapsed and sticky templates in the grid's first two rows, above the list. Each
 * header size change recomputes a scroll limit, and each scroll compares the offset with it to
 * show or hide those copies. A change in the refresh flag animates the refreshing view's height
 * between zero and its requested height.
 */
namespace WELLATO.XForms.Controls
{
    using System;
    using System.Threading.Tasks;
    using WELLATO.XForms.Controls.Contracts;
    using Xamarin.Forms;

    [ContentProperty("ScrollableView")]
    public class CoordinatorLayout : ContentView
    {
        public static readonly BindableProperty ScrollableViewProperty = BindableProperty.Create("ScrollableView", typeof(ICoordinatableView), typeof(CoordinatorLayout));

        /// <summary>
        /// The value arrives through the binding made in Display: true expands the refreshing view
        /// and false collapses it.
        /// </summary>
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(
            propertyName: "IsRefreshing",
            returnType: typeof(bool),
            declaringType: typeof(CoordinatorLayout),
            defaultValue: false,
            defaultBindingMode: BindingMode.Default,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var layout = bindable as CoordinatorLayout;

                if ((bool)newValue)
                    layout.StartRefreshing();
                else
                    layout.FinishRefreshing();
            });

        private readonly Grid _mainLayout;
        private readonly StackLayout _headerLayout;
        private View _scrollableView;
        private View _stickyHeader;
        private View _collapsedHeader;
        /// <summary>
        /// Offset past which the overlay copies show. It stays at -1 until the header stack has
        /// been measured, and while it is negative OnScrolled toggles nothing.
        /// </summary>
        private double _scrollLimit = -1;
        /// <summary>
        /// Last offset the list reported, replayed when the limit changes.
        /// </summary>
        private double _scrollOffset = 0;
        /// <summary>
        /// Expand target for the refreshing view; -1 until it has been read.
        /// </summary>
        private double _refreshingViewHeight = -1;

        public CoordinatorLayout()
        {
            _mainLayout = new Grid() { Padding = 0, RowSpacing = 0, ColumnSpacing = 0 };

            // Row 0 holds the collapsed copy, row 1 the sticky copy, and row 2 takes the remaining
            // space.
            _mainLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            _mainLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            _mainLayout.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            _headerLayout = new StackLayout() { Padding = 0, Spacing = 0 };
            // A resize of the stack moves the scroll limit, so it is recomputed here.
            _headerLayout.SizeChanged += (s, e) => OnHeaderSizeChanged();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // The list must also be a View, because it is placed directly in the grid.
            _scrollableView = ScrollableView as View;
            if (_scrollableView == null) throw new NotSupportedException("ScrollableView must be set");
            // Display takes over the list's Header for the generated header stack, so an existing
            // one other than that stack is rejected.
            if (ScrollableView.Header != null && ScrollableView.Header != _headerLayout) throw new NotSupportedException("ScrollableView's Header could not be set");

            Display();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            _headerLayout.BindingContext = BindingContext;
            if (_stickyHeader != null) _stickyHeader.BindingContext = BindingContext;
            if (_collapsedHeader != null) _collapsedHeader.BindingContext = BindingContext;
        }

        private void Display()
        {
            // Clearing first lets Display run again on a later parent change.
            _mainLayout.Children.Clear();

            if (ScrollableView != null && _scrollableView != null)
            {
                ScrollableView.Scrolled += (s, e) => OnScrolled(e.ScrollY);
                this.SetBinding(IsRefreshingProperty, new Binding("IsRefreshing", source: ScrollableView));

                ScrollableView.Header = CreateHeaderView();
                // The list spans all three rows, and the overlay copies added after it are drawn
                // over its top.
                Grid.SetRow(_scrollableView, 0);
                Grid.SetRowSpan(_scrollableView, 3);
                _mainLayout.Children.Add(_scrollableView);
            }

            _collapsedHeader = CreateViewFromTemplate(CollapsedHeaderTemplate);
            if (_collapsedHeader != null)
            {
                Grid.SetRow(_collapsedHeader, 0);
                // Kept hidden until the scroll offset passes the limit.
                _collapsedHeader.IsVisible = false;
                _mainLayout.Children.Add(_collapsedHeader);
            }

            _stickyHeader = CreateViewFromTemplate(StickyHeaderTemplate);
            if (_stickyHeader != null)
            {
                Grid.SetRow(_stickyHeader, 1);
                _stickyHeader.IsVisible = false;
                _mainLayout.Children.Add(_stickyHeader);
            }

            Content = _mainLayout;
        }

        private void OnHeaderSizeChanged()
        {
            // index counts the leading refreshing and expanded views, which scroll away, and the
            // loop subtracts the heights of the remaining views. With expanded 200, collapsed 50,
            // sticky 40, header 30 and the refreshing view at 0, the stack is 320 and the limit is
            // 320-120=200.
            var index = 0;
            if (ExpandedHeader != null) index++;
            if (RefreshingView != null) index++;
            _scrollLimit = _headerLayout.Height;

            for (var i = index; i < _headerLayout.Children.Count; i++)
            {
                _scrollLimit -= _headerLayout.Children[i].Height;
            }

            // Re-applies visibility with the last offset, so a new limit takes effect without
            // waiting for a scroll.
            OnScrolled(_scrollOffset);
        }

        private void OnScrolled(double scrollOffset)
        {
            _scrollOffset = scrollOffset;

            if (_scrollLimit >= 0)
            {
                // The comparison is strict: at exactly the limit, the copies stay hidden.
                var visible = scrollOffset > _scrollLimit;

                if (_stickyHeader != null && _stickyHeader.IsVisible != visible)
                {
                    _stickyHeader.IsVisible = visible;
                    // Re-lays out the children as the view becomes visible again.
                    if (visible && _stickyHeader is Layout stickyLayout) stickyLayout.ForceLayout();
                }

                if (_collapsedHeader != null && _collapsedHeader.IsVisible != visible)
                {
                    _collapsedHeader.IsVisible = visible;
                    if (visible && _collapsedHeader is Layout collapsedLayout) collapsedLayout.ForceLayout();
                }
            }
        }

        private View CreateHeaderView()
        {
            // The order of the adds below is what OnHeaderSizeChanged relies on when it skips the
            // leading views.
            _headerLayout.Children.Clear();

            if (RefreshingView != null)
            {
                // The requested height is kept as the expand target, and the view starts collapsed
                // at 0. A repeated parent change keeps the target read the first time.
                if (_refreshingViewHeight < 0) _refreshingViewHeight = RefreshingView.HeightRequest;
                RefreshingView.HeightRequest = 0;
                _headerLayout.Children.Add(RefreshingView);
            }

            if (ExpandedHeader != null) _headerLayout.Children.Add(ExpandedHeader);

            // These are separate instances from the copies Display puts in the grid.
            var collapsedHeader = CreateViewFromTemplate(CollapsedHeaderTemplate);
            if (collapsedHeader != null) _headerLayout.Children.Add(collapsedHeader);

            var stickyHeader = CreateViewFromTemplate(StickyHeaderTemplate);
            if (stickyHeader != null) _headerLayout.Children.Add(stickyHeader);

            if (Header != null) _headerLayout.Children.Add(Header);

            return _headerLayout;
        }

        private View CreateViewFromTemplate(DataTemplate template)
        {
            if (template != null)
            {
                // A null template gives null, and a template whose root is not a View throws.
                if (template.CreateContent() is View view)
                {
                    return view;
                }

                throw new NotSupportedException("DataTemplate's content must include a View as root");
            }

            return null;
        }

        private void StartRefreshing()
        {
            if (RefreshingView != null)
            {
                // Grows HeightRequest from 0 to the stored target over 250 ms, in 16 ms steps.
                var expandAnim = new Animation(val => RefreshingView.HeightRequest = val, 0, _refreshingViewHeight, Easing.Linear);
                expandAnim.Commit(this, "expandAnim", rate: 16, length: 250);
            }
        }

        private async void FinishRefreshing()
        {
            if (RefreshingView != null)
            {
                // Waits two seconds before collapsing.
                await Task.Delay(2000);
                // Refreshing that started again within the delay keeps the view expanded.
                if (IsRefreshing) return;

                var collapseAnim = new Animation(val => RefreshingView.HeightRequest = val, _refreshingViewHeight, 0, Easing.Linear);
                collapseAnim.Commit(this, "collapseAnim", rate: 16, length: 250);
            }
        }

        public ICoordinatableView ScrollableView
        {
            get { return (ICoordinatableView)GetValue(ScrollableViewProperty); }
            set { SetValue(ScrollableViewProperty, value); }
        }

        /// <summary>
        /// Private, and read only after the delay in FinishRefreshing.
        /// </summary>
        private bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingProperty); }
            set { SetValue(IsRefreshingProperty, value); }
        }

        /// <summary>
        /// These plain properties are read when the header stack is built, so values set later take
        /// effect only on the next parent change.
        /// </summary>
        public View ExpandedHeader { get; set; }

        public View Header { get; set; }

        public View RefreshingView { get; set; }

        public DataTemplate CollapsedHeaderTemplate { get; set; }

        public DataTemplate StickyHeaderTemplate { get; set; }
    }
}
