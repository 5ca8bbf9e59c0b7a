using System;
using System.Reflection;
using System.Windows.Forms;

namespace SdkTests
{
    // Places controls on a form, as an application's designer code does, and reaches the members
    // that the camera controls of 007 and 009 share by name.
    static class Controls
    {
        public static T OnForm<T>(T control) where T : Control
        {
            Form form = new Form();
            form.Controls.Add(control);
            return control;
        }

        public static void Set(object target, string property, object value)
        {
            PropertyInfo info = target.GetType().GetProperty(property);
            info.SetValue(target, value is string && info.PropertyType.IsEnum ? Enum.Parse(info.PropertyType, (string)value) : value, null);
        }

        public static object Call(object target, string method)
        {
            return target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
        }

        public static void Raise(Control control, string handler)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { EventArgs.Empty });
        }
    }
}
