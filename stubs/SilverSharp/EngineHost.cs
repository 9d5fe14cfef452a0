// Stand-in for the SilverScreen engine (SilverSharp): the view, a white surface that lists the latest commands.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SilverSharp
{
    /// <summary>
    /// Wraps a WPF Border, set as the child of the given Viewbox, and turns its mouse events into
    /// engine mouse events with positions truncated to whole pixels on the surface. Construction
    /// needs a successful EngineApp.StartUp and registers the host in SC, whose ss_command then
    /// refreshes the text listing. A size change resizes the surface and reruns the auto-zoom
    /// command.
    /// </summary>
    public delegate void EngineMouseEventHandler(object sender, EngineMouseEventArgs e);
    public delegate void EngineMouseButtonEventHandler(object sender, EngineMouseButtonEventArgs e);
    public delegate void EngineMouseWheelEventHandler(object sender, EngineMouseWheelEventArgs e);

    public class EngineMouseEventArgs : EventArgs
    {
        internal EngineMouseEventArgs(Point position, MouseButtonState leftButton)
        {
            X = (int)position.X;
            Y = (int)position.Y;
            LeftButton = leftButton;
        }

        public int X { get; }
        public int Y { get; }
        public MouseButtonState LeftButton { get; }
    }

    public class EngineMouseButtonEventArgs : EngineMouseEventArgs
    {
        internal EngineMouseButtonEventArgs(Point position, MouseButtonState leftButton) : base(position, leftButton)
        {
        }
    }

    public class EngineMouseWheelEventArgs : EventArgs
    {
        internal EngineMouseWheelEventArgs(int delta)
        {
            Delta = delta;
        }

        public int Delta { get; }
    }

    public class EngineHost
    {
        internal readonly Border Surface;
        private readonly TextBlock listing = new TextBlock { Margin = new Thickness(4) };
        private string autoZoomCommand;

        public event EngineMouseButtonEventHandler EngineMouseLeftButtonDown;
        public event EngineMouseEventHandler EngineMouseMove;
        public event EngineMouseButtonEventHandler EngineMouseLeftButtonUp;
        public event EngineMouseWheelEventHandler EngineMouseWheel;

        public EngineHost(Viewbox viewbox)
        {
            if (!EngineApp.Started)
            {
                throw new ApplicationException("The SilverScreen engine has not been started.");
            }
            Surface = new Border { Background = Brushes.White, Focusable = true, ClipToBounds = true, Child = listing };
            viewbox.Child = Surface;

            // the surface keeps the view's size, so that the listing is not stretched
            viewbox.SizeChanged += (sender, e) =>
            {
                Surface.Width = e.NewSize.Width;
                Surface.Height = e.NewSize.Height;
                if (autoZoomCommand != null)
                {
                    SC.ss_command(autoZoomCommand);
                }
            };
            Surface.MouseLeftButtonDown += (sender, e) => EngineMouseLeftButtonDown?.Invoke(this, new EngineMouseButtonEventArgs(e.GetPosition(Surface), e.LeftButton));
            Surface.MouseMove += (sender, e) => EngineMouseMove?.Invoke(this, new EngineMouseEventArgs(e.GetPosition(Surface), e.LeftButton));
            Surface.MouseLeftButtonUp += (sender, e) => EngineMouseLeftButtonUp?.Invoke(this, new EngineMouseButtonEventArgs(e.GetPosition(Surface), e.LeftButton));
            Surface.MouseWheel += (sender, e) => EngineMouseWheel?.Invoke(this, new EngineMouseWheelEventArgs(e.Delta));

            SC.Host = this;
        }

        public bool IsEnabled
        {
            get { return Surface.IsEnabled; }
            set { Surface.IsEnabled = value; }
        }

        public bool IsFocused
        {
            get { return Surface.IsFocused; }
        }

        public bool Focus()
        {
            return Surface.Focus();
        }

        public void EnableAutoZoom(string command)
        {
            autoZoomCommand = command;
        }

        internal void Show(IEnumerable<string> commands)
        {
            listing.Text = string.Join(Environment.NewLine, commands);
        }
    }
}
