namespace Agilent.MVC.ACEViewer
{
    /// <summary>
    /// Strongly-typed access to the message texts of ACEViewerResources.resx (message boxes of the viewer).
    /// </summary>
    internal static class ACEViewerResources
    {
        #region Private Members
        private static global::System.Resources.ResourceManager resourceMan;
        #endregion

        /// <summary>
        /// The cached ResourceManager of the embedded Agilent.MVC.ACEViewer.ACEViewerResources.resources.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Agilent.MVC.ACEViewer.ACEViewerResources", typeof(ACEViewerResources).Assembly);
                }
                return resourceMan;
            }
        }

        #region Texts
        /// <summary>editable</summary>
        internal static string Editable
        {
            get { return ResourceManager.GetString("Editable"); }
        }

        /// <summary>Error</summary>
        internal static string Error
        {
            get { return ResourceManager.GetString("Error"); }
        }

        /// <summary>The document could not be opened.</summary>
        internal static string FailedToOpenDocument
        {
            get { return ResourceManager.GetString("FailedToOpenDocument"); }
        }

        /// <summary>The page could not be opened.</summary>
        internal static string FailedToOpenPage
        {
            get { return ResourceManager.GetString("FailedToOpenPage"); }
        }

        /// <summary>This functionality is disabled.</summary>
        internal static string FunctionalityDisabled
        {
            get { return ResourceManager.GetString("FunctionalityDisabled"); }
        }

        /// <summary>mandatory invalid</summary>
        internal static string MandatoryInValid
        {
            get { return ResourceManager.GetString("MandatoryInValid"); }
        }

        /// <summary>non-mandatory invalid</summary>
        internal static string NonmandatoryInValid
        {
            get { return ResourceManager.GetString("NonmandatoryInValid"); }
        }

        /// <summary>Reached the first page: there is no earlier {0} field.</summary>
        internal static string ReachedFirstPage
        {
            get { return ResourceManager.GetString("ReachedFirstPage"); }
        }

        /// <summary>Reached the last page: there is no further {0} field.</summary>
        internal static string ReachedLastPage
        {
            get { return ResourceManager.GetString("ReachedLastPage"); }
        }

        /// <summary>The field could not be updated on the page.</summary>
        internal static string UIUpdateFailedForFieldItems
        {
            get { return ResourceManager.GetString("UIUpdateFailedForFieldItems"); }
        }

        /// <summary>The selected item of the field could not be shown.</summary>
        internal static string UIUpdateFailedForFieldSelectedIndex
        {
            get { return ResourceManager.GetString("UIUpdateFailedForFieldSelectedIndex"); }
        }

        /// <summary>The value of the field could not be shown.</summary>
        internal static string UIUpdateFailedForFieldValue
        {
            get { return ResourceManager.GetString("UIUpdateFailedForFieldValue"); }
        }

        /// <summary>The value entered does not match the format of the field.</summary>
        internal static string ValueDoesNotMatchType
        {
            get { return ResourceManager.GetString("ValueDoesNotMatchType"); }
        }

        /// <summary>Warning</summary>
        internal static string Warning
        {
            get { return ResourceManager.GetString("Warning"); }
        }

        /// <summary>Page {0} does not exist in this document.</summary>
        internal static string WrongPageNumber
        {
            get { return ResourceManager.GetString("WrongPageNumber"); }
        }
        #endregion
    }
}
