using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;

namespace Agilent.MVC.ACEViewer
{
    /// <summary>
    /// Represents the method that will handle the Focus event.
    /// </summary>
    public delegate void FocusEventHandler(Object sender, EventArgs e);
}
