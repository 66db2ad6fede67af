using System.Drawing;

namespace LoadMaster.Graphic
{
    /// <summary>
    /// What one face texture of a block shows: its colour, the direction mark and the text.
    /// </summary>
    public class TextureImageInformation
    {
        public TextureImageInformation()
        {
            BackColor = Color.White;
            TextForDraw = string.Empty;
        }

        public Color BackColor { get; set; }

        public MarkType Mark { get; set; }

        public string TextForDraw { get; set; }
    }
}
