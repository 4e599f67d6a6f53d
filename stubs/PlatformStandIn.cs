// A plain stand-in for the Xamarin.Forms platform (the Android or iOS renderers of an app), which
// cannot run here. It lets the tests and the example run the controls: Device calls work, an
// animation's ticker is driven by a timer, and Render does a renderer's part of enabling and laying
// out a page and each ListView's Header. It draws nothing; the library never references it.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WELLATO.XForms.Controls.Stubs
{
    public class PlatformStandIn : IPlatformServices
    {
        public static void Init()
        {
            Device.PlatformServices = new PlatformStandIn();
            Device.Info = new ScreenInfo();
        }

        /// <summary>
        /// Enables every element of the page and lays the page out at the given size, then each
        /// ListView's Header at its measured height, as a platform ListView does.
        /// </summary>
        public static void Render(Page page, double width, double height)
        {
            Enable(page);
            page.Layout(new Rectangle(0, 0, width, height));
            LayoutHeaders(page);
        }

        static void Enable(Element element)
        {
            if (element is VisualElement visual) visual.IsPlatformEnabled = true;
            if (element is Xamarin.Forms.ListView list && list.Header is View header) Enable(header);

            foreach (var child in ((IElementController)element).LogicalChildren)
                Enable(child);
        }

        static void LayoutHeaders(Element element)
        {
            if (element is Xamarin.Forms.ListView list && list.Header is View header)
            {
                var request = header.Measure(list.Width, double.PositiveInfinity, MeasureFlags.IncludeMargins);
                header.Layout(new Rectangle(0, 0, list.Width, request.Request.Height));
            }

            foreach (var child in ((IElementController)element).LogicalChildren)
                LayoutHeaders(child);
        }

        class ScreenInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(400, 800);

            public override Size ScaledScreenSize => PixelScreenSize;

            public override double ScalingFactor => 1;
        }

        class TimerTicker : Ticker
        {
            Timer _timer;

            protected override void EnableTimer()
            {
                _timer = new Timer(_ => SendSignals(-1), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        public bool IsInvokeRequired => false;

        public string RuntimePlatform => "StandIn";

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new TimerTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(100, 40));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();
    }
}
