// Stand-in for the O2S PDF4NET library (vendor component, not on any package registry).
// Colour and font descriptions of form field widgets.
using System;

namespace O2S.Components.PDF4NET.Graphics
{
    /// <summary>An RGB colour. A colour read from a widget writes its changes back to that widget.</summary>
    public class PDFColor
    {
        private byte m_r, m_g, m_b;
        internal Action<PDFColor> m_changed;

        /// <summary>Creates a colour from 0..255 components.</summary>
        public PDFColor(int r, int g, int b)
        {
            m_r = (byte)r;
            m_g = (byte)g;
            m_b = (byte)b;
        }

        /// <summary>Red component.</summary>
        public byte R
        {
            get { return m_r; }
            set { m_r = value; Changed(); }
        }

        /// <summary>Green component.</summary>
        public byte G
        {
            get { return m_g; }
            set { m_g = value; Changed(); }
        }

        /// <summary>Blue component.</summary>
        public byte B
        {
            get { return m_b; }
            set { m_b = value; Changed(); }
        }

        private void Changed()
        {
            if (m_changed != null) m_changed(this);
        }

        /// <summary>The components, e.g. "R=237, G=237, B=237".</summary>
        public override string ToString()
        {
            return "R=" + m_r + ", G=" + m_g + ", B=" + m_b;
        }
    }
}

namespace O2S.Components.PDF4NET.Graphics.Fonts
{
    /// <summary>The font of a widget's text: the /DA font resource and size.</summary>
    public class PDFFont
    {
        internal string m_resource;
        private PDFFontMetrics m_metrics;
        private float m_size;

        internal PDFFont(string resource, string name, float size)
        {
            m_resource = resource;
            m_metrics = new PDFFontMetrics(name);
            m_size = size;
        }

        /// <summary>Font description (name).</summary>
        public PDFFontMetrics Metrics
        {
            get { return m_metrics; }
        }

        /// <summary>Size in points.</summary>
        public float Size
        {
            get { return m_size; }
            set { m_size = value; }
        }
    }

    /// <summary>Font description.</summary>
    public class PDFFontMetrics
    {
        private string m_name;

        internal PDFFontMetrics(string name)
        {
            m_name = name;
        }

        /// <summary>The font's base name, e.g. "Helvetica-Bold" or "Arial,Bold".</summary>
        public string Name
        {
            get { return m_name; }
        }
    }
}

namespace O2S.Components.PDF4NET.Graphics.Text
{
    /// <summary>
    /// Placeholder: the viewer imports the namespace O2S.Components.PDF4NET.Graphics.Text but uses no
    /// type from it; a namespace exists for the compiler only when it holds a type.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
