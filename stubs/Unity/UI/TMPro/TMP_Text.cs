// Engine stand-in: TextMeshPro text components, font asset, settings and alignment (text state only; nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032,
        BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196,
    }

    public abstract class TMP_Asset : ScriptableObject { }

    public class TMP_FontAsset : TMP_Asset { }

    /// <summary>The project's TMP settings asset, loaded from Resources like Unity's "TMP Settings".</summary>
    public class TMP_Settings : ScriptableObject
    {
        static TMP_Settings s_Instance;
        [SerializeField] TMP_FontAsset m_defaultFontAsset;

        public static TMP_Settings instance
        {
            get
            {
                if (s_Instance == null) s_Instance = Resources.Load<TMP_Settings>("TMP Settings");
                return s_Instance;
            }
        }

        public static TMP_FontAsset defaultFontAsset
        {
            get { var s = instance; return s != null ? s.m_defaultFontAsset : null; }
        }
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_isRichText = true;

        /// <summary>
        /// Setting text here only stores it; TextMeshPro also marks the text for a mesh and layout
        /// rebuild.
        /// </summary>
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public bool richText { get => m_isRichText; set => m_isRichText = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
