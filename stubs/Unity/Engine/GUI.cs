// Engine stand-in: UnityEngine immediate-mode GUI types (no renderer: GUI draws nothing).
namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing in this stub; Unity draws the label.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
