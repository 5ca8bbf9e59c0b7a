/*
 * Declares an LED component with write-only settings for which LED and which mode, and on/off
 * control, where TurnOn(int) takes a duration. All bodies are empty, so no LED state changes here.
 */
namespace Pelbevik.TELVINIA.v35 {
    using System.ComponentModel;
    using Microsoft.CompactFramework.Design;
    
    
    [DesktopCompatibleAttribute(true)]
    [DescriptionAttribute("Represents controls in the LED.")]
    [ToolboxBitmapAttribute("Pelbevik.TELVINIA.v35.LED")]
    public class LED : Component {
        public LedName Led {
            set {
            }
        }
        public LedMode LedType {
            set {
            }
        }
        
        protected override void Dispose(bool disposing) {
        }
        
        
        public void TurnOn() {
        }
        
        
        public void TurnOff() {
        }
        
        
        public void TurnOn(int duration) {
        }
    }
}
