using System;
using System.Drawing;
using System.Windows.Forms;
using Nice.Com.UI;

namespace SplitContainerExample
{
    internal static class Program
    {
        /// <summary>
        /// 위는 기본 SplitContainer, 아래는 CustomSplitContainer (구분선이 늘 흰색, Tab이 구분선에 서지 않음).
        /// 사용법: mono SplitContainerExample.exe [--close-after 초]
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();

            Form form = new Form { Text = "CustomSplitContainer 예제", Size = new Size(640, 420) };
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, RowCount = 2, ColumnCount = 1 };
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));

            SplitContainer std = new SplitContainer();
            CustomSplitContainer custom = new CustomSplitContainer();
            foreach (SplitContainer sc in new[] { std, custom })
            {
                sc.Dock = DockStyle.Fill;
                sc.BackColor = Color.SteelBlue;
                sc.SplitterWidth = 12;
                sc.Panel1.Controls.Add(new ListBox { Dock = DockStyle.Fill, DataSource = new[] { "매장", "테이블", "주문" } });
                sc.Panel2.Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, Text = sc.GetType().Name + ".CanSelect=" + sc.CanSelect });
                layout.Controls.Add(sc);
            }
            form.Controls.Add(layout);
            form.Shown += (s, e) => Console.WriteLine("std.CanSelect=" + std.CanSelect + " / custom.CanSelect=" + custom.CanSelect);

            int i = Array.IndexOf(args, "--close-after");
            if (i >= 0 && i + 1 < args.Length)
            {
                Timer timer = new Timer { Interval = Math.Max(1, int.Parse(args[i + 1]) * 1000) };
                timer.Tick += (s, e) => form.Close();
                timer.Start();
            }
            Application.Run(form);
        }
    }
}
