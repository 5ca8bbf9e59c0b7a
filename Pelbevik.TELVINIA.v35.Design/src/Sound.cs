namespace Pelbevik.TELVINIA.v35 {
    public class Sound {
        /// <summary>
        ///      plays the sound file.
        ///  </summary>
        public void Play() {
        }
    }
}
