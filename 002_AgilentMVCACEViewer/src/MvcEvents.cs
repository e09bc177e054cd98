using System;

namespace Agilent.MVC.ACEViewer
{
   public delegate void GetImageLocationEventHandler(object sender, ImageDetailsEventArgs args);

   /// <summary>
   /// Callback for section mapping completion.
   /// </summary>
   public delegate void SectionMappedEventHandler(string sectionName, string data);

   /// <summary>
   /// Enum to show validation state for each field.
   /// </summary>
   public enum ValidationState
   {
      /// <summary>
      /// An unset ValidationState defaults to MandatoryInValid, the zero value, not None.
      /// </summary>
      MandatoryInValid,
      NonmandatoryInValid,
      Valid,
      None
   }
}
