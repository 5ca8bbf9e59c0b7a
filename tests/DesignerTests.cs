/*
 * Loads the design-time assemblies that sit beside the test assembly and checks which component
 * types each exports, which of them are marked desktop compatible with a non-empty description,
 * and that a shared enum keeps its names distinct.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CompactFramework.Design;
using Xunit;

namespace SdkTests
{
    public class DesignerTests
    {
        /// <summary>
        /// Types come back sorted by name, so they can be compared in order with the
        /// space-separated list given to the theory.
        /// </summary>
        static Type[] Components(string assembly)
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(DesignerTests).Assembly.Location), assembly);
            return Assembly.LoadFrom(path).GetExportedTypes()
                .Where(t => typeof(Component).IsAssignableFrom(t)).OrderBy(t => t.Name).ToArray();
        }

        [Theory]
        [InlineData("Pelbevik.TELVINIA.Design.dll", "Barcode1D Barcode2D Barcode2DCamera Camera CardReader DSCamera GPS LCD LED Printer Vibrator WLan")]
        [InlineData("Pelbevik.TELVINIA.v35.Design.dll", "Barcode BarcodeCamera Camera CardReader DSCamera GPS LCD LED Printer Vibrator WLan")]
        public void DesignerPartOffersItsComponentsWithDescriptions(string assembly, string names)
        {
            Type[] components = Components(assembly);
            Assert.Equal(names.Split(' '), components.Select(t => t.Name));
            var compatible = components.Where(t => t.GetCustomAttributes(typeof(DesktopCompatibleAttribute), false)
                .Cast<DesktopCompatibleAttribute>().Any(a => a.DesktopCompatible)).ToArray();
            // All but one: 008's DSCamera and 010's BarcodeCamera carry no designer attributes.
            Assert.Equal(components.Length - 1, compatible.Length);
            // Single throws unless exactly one DescriptionAttribute is found, so a type with none
            // or two fails here, as does one with an empty text.
            Assert.All(compatible, t => Assert.NotEmpty(TypeDescriptor.GetAttributes(t).OfType<DescriptionAttribute>().Single().Description));
        }

        [Fact]
        public void EachNameOfTheSharedBrightnessTypeComesBackFromItsValue()
        {
            Type brightness = Components("Pelbevik.TELVINIA.Design.dll")[0].Assembly.GetType("Pelbevik.TELVINIA.Brightness");
            // A name would not come back if another name shared its value, since ToString then
            // returns only one of them.
            Assert.All(Enum.GetNames(brightness), name => Assert.Equal(name, Enum.Parse(brightness, name).ToString()));
        }
    }
}
