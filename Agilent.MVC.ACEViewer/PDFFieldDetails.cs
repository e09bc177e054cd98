/*
 * Holds a PDF4NET form field together with its appearance, its imported page and that page's
 * index, as one value-type record.
 */
using System.Windows.Forms;
using O2S.Components.PDF4NET;
using Infragistics.Win.UltraWinDataSource;
using O2S.Components.PDF4NET.PDFFile;
using O2S.Components.PDF4NET.Graphics.Text;
using O2S.Components.PDF4NET.Forms;
using O2S.Components.PDF4NET.Graphics;

namespace Agilent.MVC.ACEViewer
{
   internal struct PDFFieldDetails
   {
      internal int pageIndex;
      internal PDFImportedPage page;
      internal PDFField field;
      internal PDFFieldAppearance fieldAppearance;
   }
}
