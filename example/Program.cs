// The SDK in use: the designer's view of parts 008 and 010, then a form that scans with the v35
// BarcodeCamera and prints each scan through the v35 Printer. Usage: Example.exe [timeout seconds]
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.CompactFramework.Design;
using Pelbevik.TELVINIA.v35;

namespace Example
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // The optional first argument is the scan timeout in seconds. Without an argument the
            // form waits 30 s, and int.Parse throws if the argument is not a number.
            int timeout = args.Length > 0 ? int.Parse(args[0]) : 30;
            // Both design assemblies are loaded by path from the executable's folder, so they must
            // sit beside it; LoadFrom throws when a file is missing.
            PrintDesignerView("Pelbevik.TELVINIA.Design.dll");
            PrintDesignerView("Pelbevik.TELVINIA.v35.Design.dll");
            // The using block disposes the form once Application.Run returns after Close, and with
            // it the scanner it hosts as a control.
            using (ScanForm form = new ScanForm(timeout))
                Application.Run(form);
            return 0;
        }

        // What the forms designer offers: each DesktopCompatible component and its settings.
        static void PrintDesignerView(string file)
        {
            Assembly part = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file));
            Console.WriteLine(part.GetName().Name);
            // Types are sorted by name so the listing comes out in a fixed order. A type is
            // printed only when it carries DesktopCompatible and that flag is true.
            foreach (Type type in part.GetExportedTypes().OrderBy(t => t.Name))
            {
                DesktopCompatibleAttribute compatible = (DesktopCompatibleAttribute)Attribute.GetCustomAttribute(type, typeof(DesktopCompatibleAttribute));
                if (compatible == null || !compatible.DesktopCompatible)
                    continue;
                Console.WriteLine("  {0}: {1}", type.Name, Describe(type));
                // DeclaredOnly leaves out properties inherited from base classes, so only the
                // settings the type itself adds are listed.
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    CategoryAttribute category = (CategoryAttribute)Attribute.GetCustomAttribute(property, typeof(CategoryAttribute));
                    // A property without a Category attribute is listed under Misc.
                    Console.WriteLine("    {0} ({1}) [{2}] {3}", property.Name, property.PropertyType.Name,
                                      category == null ? "Misc" : category.Category, Describe(property));
                }
            }
        }

        static string Describe(MemberInfo member)
        {
            DescriptionAttribute description = (DescriptionAttribute)Attribute.GetCustomAttribute(member, typeof(DescriptionAttribute));
            // A member without a Description gives an empty string, and surrounding whitespace is
            // trimmed from any text found.
            return description == null ? "" : description.Description.Trim();
        }
    }

    // A form as an application writes it: the scanner on the form, the printer beside it.
    class ScanForm : Form
    {
        readonly BarcodeCamera scanner = new BarcodeCamera();
        readonly Printer printer = new Printer();
        readonly Label label = new Label();
        readonly Timer timer = new Timer();

        public ScanForm(int timeout)
        {
            Text = "Scan";
            label.Dock = DockStyle.Bottom;
            label.Text = "Scan a barcode";
            Controls.Add(scanner);
            Controls.Add(label);
            scanner.BacodeScan += OnScan;
            // Interval is in milliseconds, so the default of 30 becomes 30000.
            timer.Interval = timeout * 1000;
            timer.Tick += delegate
            {
                Console.WriteLine("Nothing was scanned within {0} s.", timeout);
                Close();
            };
            // The devices are opened on Load, when the form is being shown. The timer starts only
            // after both Open calls, so the wait covers time when the scanner can actually scan.
            Load += delegate
            {
                printer.Open(0);
                scanner.Open(true);
                timer.Start();
            };
            // Teardown stops the timer first, so no Tick closes the form again, and then closes
            // the scanner and the printer.
            FormClosed += delegate
            {
                timer.Stop();
                scanner.Close();
                printer.Close();
            };
        }

        // Scans arrive on the scanner's thread.
        void OnScan(object sender, ScanEventArgs e)
        {
            // BeginInvoke posts Scanned to the form's UI thread without blocking the scanner's
            // thread, so the label, the timer and the printer are only used from there.
            BeginInvoke((MethodInvoker)delegate { Scanned(e.ScanData, e.ScanType); });
        }

        /// <summary>
        /// Handles one scan. The label shows, for example, "4006381333931 (EAN13)", and that line
        /// is printed emphasized. The data is then printed as a barcode with height argument 50:
        /// JAN13 for EAN13 and CODE128 for any other type.
        /// </summary>
        void Scanned(string data, string type)
        {
            timer.Stop();
            label.Text = data + " (" + type + ")";
            Console.WriteLine("Scanned: {0}", label.Text);
            printer.PrintTextLine(label.Text, Printer.Options.EMPHASIZE);
            printer.PrintBarcode(data, 50, Printer.BarcodeWidth.Normal,
                                 type == "EAN13" ? Printer.BarcodeType.JAN13 : Printer.BarcodeType.CODE128, Printer.BarcodeAlign.Center);
            // WaitUntilPrintEnd is awaited before the form closes, and only ERROR_NONE is reported
            // as printed.
            Console.WriteLine("Printed: {0}", printer.WaitUntilPrintEnd() == Printer.ERROR_NONE ? "yes" : "no");
            // Only the first scan is handled, because the form closes right after it.
            Close();
        }
    }
}
