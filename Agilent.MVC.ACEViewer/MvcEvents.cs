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
      None,
      Required,
      ReadOnly
   }

   /// <summary>
   /// Arguments of GetImageLocation: the field value (Token) for which the handler sets the image file path.
   /// </summary>
   public class ImageDetailsEventArgs : EventArgs
   {
      private string m_token;
      private string m_imagePath;

      /// <summary>
      /// The field value naming the image.
      /// </summary>
      public string Token
      {
         get { return m_token; }
         set { m_token = value; }
      }

      /// <summary>
      /// The image file path the handler resolves; null when none.
      /// </summary>
      public string ImagePath
      {
         get { return m_imagePath; }
         set { m_imagePath = value; }
      }
   }
}
