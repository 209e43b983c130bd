// Stand-in for Infragistics UltraWinTabControl: a plain WinForms TabControl.

namespace Infragistics.Win.UltraWinTabControl;

public class UltraTabControl : TabControl { }
