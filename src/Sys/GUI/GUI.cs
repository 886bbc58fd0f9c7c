/*
 * Supplies shared colors and wait-cursor helpers for Windows Forms code: gColor returns fixed or
 * system colors, and gGUI switches the current cursor around long work, with DoHandleErr ending
 * that state and logging an error.
 */
namespace Sys.GUI
{
  public class gColor
  {
    public static System.Drawing.Color LightGreen { get { return System.Drawing.Color.  LightGreen  ; } }
    /// <summary>
    /// Custom pale yellow built from RGB; the others reuse named colors or fixed RGB tints.
    /// </summary>
    public static System.Drawing.Color LightYellow { get { return System.Drawing.Color.FromArgb( 255, 255, 150 ); } }
    public static System.Drawing.Color LightRed { get { return System.Drawing.Color.LightPink; } }

    public static System.Drawing.Color GrayGreen { get { return System.Drawing.Color.FromArgb(220,255,220); } }
    public static System.Drawing.Color GrayYellow { get { return System.Drawing.Color.FromArgb(255,255,212); } }
    public static System.Drawing.Color GrayRed { get { return System.Drawing.Color.FromArgb(255,220,220); } }

    public static System.Drawing.Color SystemText
    { get { return System.Drawing.SystemColors.Window; } }
    public static System.Drawing.Color SystemTextReadOnly
    { get { return System.Drawing.SystemColors.Control; } }
  }

  public class gGUI
  {
    /// <summary>
    /// Pair with DoEnd or DoHandleErr to restore the default cursor.
    /// </summary>
    public static void DoBeg()
    {
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
    }
    public static void DoEnd()
    {
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
    }

    public static void DoHandleErr(string zsMess)
    {
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
      g.AddError(zsMess);
    }
  }
}
