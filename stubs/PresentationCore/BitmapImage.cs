// Stand-in for WPF's BitmapImage under Mono (PresentationCore): an image read from a stream, as the
// parts' image converter makes one (BeginInit, StreamSource, EndInit). It keeps its stream; nothing
// is decoded or drawn.
using System.ComponentModel;
using System.IO;

namespace System.Windows.Media.Imaging
{
    public sealed partial class BitmapImage : BitmapSource, ISupportInitialize
    {
        public Stream StreamSource { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        protected override Freezable CreateInstanceCore() { return new BitmapImage(); }
    }
}
