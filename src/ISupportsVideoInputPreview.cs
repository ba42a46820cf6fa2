using System.Windows.Forms;

namespace ralrofen.input.video
{
    /// <summary>
    /// Indicates that a device supports a live preview.
    /// The preview may used to support surveillance or it might just
    /// be shown on a video conference to check the subject's appearance.
    /// </summary>
    public interface ISupportsVideoInputPreview
    {
        /// <summary>
        /// Attaches the preview to a windows form control.
        /// The control determines where the output is shown.
        /// </summary>
        void AttachToWindow(Control videoView);
    }
}
