// Stand-in for the SilverScreen engine (SilverSharp): commands, prompts, arithmetic and drawing queries with no geometry behind them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace SilverSharp
{
    /// <summary>
    /// Keeps the last 40 formatted commands in a queue and shows them on the registered host. It
    /// records the path of each block created at the root, so that get_bos can tell blocks from
    /// objects. Box items build up until box_prompt shows them in a modal WPF list dialog and
    /// clears them. The vector and angle helpers compute real values, but extents and bos_extents
    /// give zero points and w_to_p only rounds world X and Y. get_view reads the host's surface, so
    /// a host must be constructed first.
    /// </summary>
    public static class SC
    {
        internal static EngineHost Host;

        private const double Tolerance = 1.0e-6;
        private const int ListedCommands = 40;
        private const string CreateBlock = "create block at-root ";

        private static readonly Queue<string> commands = new Queue<string>();
        private static readonly HashSet<string> blocks = new HashSet<string>();
        private static readonly List<string> boxItems = new List<string>();
        private static string applicationName = "";

        public static void ss_command(string format, params object[] args)
        {
            string command = string.Format(CultureInfo.InvariantCulture, format, args);
            if (command.StartsWith(CreateBlock))
            {
                blocks.Add("\\" + command.Substring(CreateBlock.Length).Trim());
            }
            commands.Enqueue(command);
            if (commands.Count > ListedCommands)
            {
                commands.Dequeue();
            }
            Host?.Show(commands);
        }

        public static void application_name(string name)
        {
            applicationName = name;
        }

        public static void attach_box_item(string item)
        {
            boxItems.Add(item);
        }

        // lists the attached items under the prompt's first field; returns 0 when cancelled
        public static int box_prompt(string prompt, out string answer, int answers)
        {
            ListBox list = new ListBox { ItemsSource = boxItems.ToArray(), SelectedIndex = 0, Margin = new Thickness(0, 4, 0, 4) };
            boxItems.Clear();
            Button ok = new Button { Content = "OK", IsDefault = true, Width = 70, Margin = new Thickness(2) };
            Button cancel = new Button { Content = "Cancel", IsCancel = true, Width = 70, Margin = new Thickness(2) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            StackPanel panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(new TextBlock { Text = prompt.Split('|')[0] });
            panel.Children.Add(list);
            panel.Children.Add(buttons);
            Window dialog = new Window
            {
                Title = applicationName,
                Content = panel,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            ok.Click += (sender, e) => dialog.DialogResult = true;

            bool chosen = dialog.ShowDialog() == true;
            answer = chosen ? (string)list.SelectedItem : "";
            return chosen ? 1 : 0;
        }

        public static bool ask_yn(string question)
        {
            return MessageBox.Show(question, applicationName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        public static void xyz_clear(out SS_XYZ xyz)
        {
            xyz = new SS_XYZ();
        }

        public static void xyz_sub(SS_XYZ a, SS_XYZ b, out SS_XYZ difference)
        {
            difference.x = a.x - b.x;
            difference.y = a.y - b.y;
            difference.z = a.z - b.z;
        }

        public static double xyz_distance(SS_XYZ a, SS_XYZ b)
        {
            SS_XYZ d;
            xyz_sub(a, b, out d);
            return Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static double dsin(double degrees)
        {
            return Math.Sin(degrees * Math.PI / 180.0);
        }

        public static double dcos(double degrees)
        {
            return Math.Cos(degrees * Math.PI / 180.0);
        }

        public static double dtan(double degrees)
        {
            return Math.Tan(degrees * Math.PI / 180.0);
        }

        // where line p1-p2 crosses line p3-p4, in the XY plane
        public static void intersect(out SS_XYZ crossing, SS_XYZ p1, SS_XYZ p2, SS_XYZ p3, SS_XYZ p4)
        {
            SS_XYZ d1, d2, d13;
            xyz_sub(p2, p1, out d1);
            xyz_sub(p4, p3, out d2);
            xyz_sub(p3, p1, out d13);
            double t = (d13.x * d2.y - d13.y * d2.x) / (d1.x * d2.y - d1.y * d2.x);
            crossing.x = p1.x + t * d1.x;
            crossing.y = p1.y + t * d1.y;
            crossing.z = p1.z + t * d1.z;
        }

        public static bool zero_double(double value)
        {
            return Math.Abs(value) < Tolerance;
        }

        public static bool equal_double(double a, double b)
        {
            return zero_double(a - b);
        }

        // the root, and each block made by "create block at-root", are blocks; any other path is an object
        public static BOS_NODE get_bos(string path)
        {
            if (path == "\\" || blocks.Contains(path))
            {
                return new BLOCK_NODE(path);
            }
            return new OBJECT_NODE(path);
        }

        public static void extents(string path, out SS_XYZ min, out SS_XYZ max)
        {
            xyz_clear(out min);
            xyz_clear(out max);
        }

        public static void bos_extents(BOS_NODE node, out SS_XYZ min, out SS_XYZ max)
        {
            xyz_clear(out min);
            xyz_clear(out max);
        }

        public static void make_path(BOS_NODE node, out string path)
        {
            path = node == null ? "" : node.Path;
        }

        public static void sys_block(out string path)
        {
            path = "\\";
        }

        public static void sys_screen(out string name)
        {
            name = "drawing1";
        }

        public static void get_view(out SS_VIEW view)
        {
            view = new SS_VIEW();
            view.right_pixel = (int)Host.Surface.ActualWidth - 1;
            view.bottom_pixel = (int)Host.Surface.ActualHeight - 1;
        }

        public static void w_to_p(SS_XYZ world, out int x, out int y)
        {
            x = (int)Math.Round(world.x);
            y = (int)Math.Round(world.y);
        }
    }
}
