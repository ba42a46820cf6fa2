namespace ralrofen.Infrastructure.Library
{
  using System;
  using System.Windows.Forms;

  /// <summary>
  /// A user control that hands WM_DISPLAYCHANGE on to one handler.
  /// </summary>
  public class CustomMessageUserControl : UserControl
  {
    private const int WmDisplayChange = 0x7E;

    private Action<Message> _displayChangedHandler;

    /// <summary>
    /// When set, the control fills whatever parent it is put into.
    /// </summary>
    public bool WorkaroundResize { get; set; }

    public void AddDisplayChangedHandler(Action<Message> handler)
    {
      _displayChangedHandler = handler;
    }

    public void RemoveDisplayChangedHandler()
    {
      _displayChangedHandler = null;
    }

    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged(e);
      if (WorkaroundResize && (null != Parent))
      {
        Dock = DockStyle.Fill;
      }
    }

    protected override void WndProc(ref Message m)
    {
      if ((WmDisplayChange == m.Msg) && (null != _displayChangedHandler))
      {
        _displayChangedHandler(m);
      }
      base.WndProc(ref m);
    }
  }
}
