// Stand-in for UnityEngine.UI's Text: a label's string and font size (colour from Graphic).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize { get; set; } = 14;
    }
}
